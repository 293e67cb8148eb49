/*
 * Walks one ProcessingFile with an EncodeData part through DataStorage's create, read, filtered
 * search, update and delete. The part and its encoder setting must come back with the file each
 * time it is read.
 */
using System;
using System.Linq;
using TORMENEX.Media;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.Media.DomainModels.EncodeParts;
using TORMENEX.VideoDownloader.DAL;
using Xunit;

namespace TORMENEX.Tests
{
    public class StorageTests
    {
        [Fact]
        public void ProcessingFileIsCreatedReadFoundUpdatedAndDeleted()
        {
            using (var storage = new DataStorage(new MediaPresetsLoader()))
            {
                var encodeData = new EncodeData();
                encodeData.EncoderSettings.BasedOnFormatID = "fMP4.mp4";
                // The GUID keeps the description unique, so the searches by it cannot match rows
                // left by other runs.
                var file = new ProcessingFile(encodeData) { Description = "It's a Test " + Guid.NewGuid(), TargetFileName = "clip.mp4", TargetFileFolder = "/tmp" };
                var id = storage.Create(file);

                var read = storage.Read<ProcessingFile>("id = " + id).Single();
                Assert.Equal(file.Description, read.Description);
                var readData = Assert.IsType<EncodeData>(read.ProcessingDatas.Single());
                Assert.Equal("fMP4.mp4", readData.EncoderSettings.BasedOnFormatID);

                // Takes the first nine characters in upper case, with quotes doubled so the
                // apostrophe stays inside the literal. Finding the file shows the filter matches
                // part of the description and ignores case.
                var search = string.Format("description = '{0}'", file.Description.Substring(0, 9).ToUpper().Replace("'", "''"));
                Assert.Contains(storage.Read<ProcessingFile>(search), pf => pf.ID == id);
                Assert.DoesNotContain(storage.Read<ProcessingFile>("description = 'no such clip'"), pf => pf.ID == id);

                // The part is saved on its own with Update<EncodeData> and the file with Update;
                // the next read shows both changes.
                readData.ProcessedSize = 75;
                storage.Update<EncodeData>(readData);
                read.TargetFileName = "renamed.mp4";
                storage.Update(read);
                read = storage.Read<ProcessingFile>("id = " + id).Single();
                Assert.Equal("renamed.mp4", read.TargetFileName);
                Assert.Equal(75, read.ProcessingDatas.Single().ProcessedSize);

                storage.Delete<ProcessingFile>(id);
                // After the delete the read still yields exactly one element, and that element is
                // null.
                Assert.Null(storage.Read<ProcessingFile>("id = " + id).Single());
            }
        }
    }
}
