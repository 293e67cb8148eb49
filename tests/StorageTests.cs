using System;
using System.IO;
using System.Linq;
using FluentNHibernate.Cfg;
using FluentNHibernate.Mapping;
using TORMENEX.DAL.Media;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.Media.DomainModels.EncodeParts;
using Xunit;

namespace TORMENEX.Tests
{
    public class StorageTests
    {
        class Storage : MediaDataStorage
        {
            public Storage() : base(null) { }

            protected override FluentMappingsContainer AddFluentConfiguration(FluentMappingsContainer config)
            {
                return base.AddFluentConfiguration(config).AddFromAssemblyOf<Storage>();
            }
        }

        public class EncodeDataMap : SubclassMap<EncodeData>
        {
            public EncodeDataMap()
            {
                Map(x => x.EncoderSettingsJson);
            }
        }

        [Fact]
        public void ProcessingFileIsCreatedReadFoundUpdatedAndDeleted()
        {
            using (var storage = new Storage())
            {
                var encodeData = new EncodeData();
                encodeData.EncoderSettings.BasedOnFormatID = "fMP4.mp4";
                var file = new ProcessingFile(encodeData) { Description = "It's a Test " + Guid.NewGuid(), TargetFileName = "clip.mp4", TargetFileFolder = "/tmp" };
                var id = storage.Create(file);

                var read = storage.Read<ProcessingFile>("id = " + id).Single();
                Assert.Equal(file.Description, read.Description);
                var readData = Assert.IsType<EncodeData>(read.ProcessingDatas.Single());
                Assert.Equal("fMP4.mp4", readData.EncoderSettings.BasedOnFormatID);

                var search = string.Format("description = '{0}'", file.Description.Substring(0, 9).ToUpper().Replace("'", "''"));
                Assert.Contains(storage.Read<ProcessingFile>(search), pf => pf.ID == id);
                Assert.DoesNotContain(storage.Read<ProcessingFile>("description = 'no such clip'"), pf => pf.ID == id);

                readData.ProcessedSize = 75;
                storage.Update<EncodeData>(readData);
                read.TargetFileName = "renamed.mp4";
                storage.Update(read);
                read = storage.Read<ProcessingFile>("id = " + id).Single();
                Assert.Equal("renamed.mp4", read.TargetFileName);
                Assert.Equal(75, read.ProcessingDatas.Single().ProcessedSize);

                storage.Delete<ProcessingFile>(id);
                Assert.Null(storage.Read<ProcessingFile>("id = " + id).Single());
            }
        }
    }
}
