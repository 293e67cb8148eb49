using System.IO.Compression;

namespace TORMENEX.Common.Zip
{
    public static class Zipper
    {
        /// <summary>
        /// Extracts every entry of the archive into targetDir; an existing file of the same name throws.
        /// </summary>
        public static void UnZip(string zipFile, string targetDir)
        {
            ZipFile.ExtractToDirectory(zipFile, targetDir);
        }
    }
}
