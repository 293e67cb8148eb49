/*
 * Holds a screenshot's ID, path and image bytes, and builds screenshot codes.
 */
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Abstract;
using System;

namespace TORMENEX.Model.DomainModels.Common
{
    public class VideoScreenShot : BaseDomainModel
    {
        public virtual string Path { get; set; }
        public virtual byte[] ImagesBytes { get; set; }

        public VideoScreenShot() : this(null, null)
        {
        }

        public VideoScreenShot(string id, string path)
        {
            ID = id;
            Path = path;
        }

        public static string GenerateUniqueCode(string youtubeWatchCode)
        {
            // Example: code "abc" gives "abc_" followed by a newly generated ID.
            return String.Format("{0}_{1}", youtubeWatchCode, ObjectID.GenerateNewID());
        }
    }
}
