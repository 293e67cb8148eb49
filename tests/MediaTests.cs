/*
 * Tests encoding with ffmpeg through the media processing provider and the preset catalogue.
 * MakeClip generates a short clip, and Push builds an EncodeData from a catalogue preset and
 * queues it on a provider resolved with BLLMediaNinjectModule. WaitForEnd polls until the stage
 * stops and then takes it off the provider. Probe runs ffprobe and reduces its output to one
 * space-separated line of stream and format values for comparison. The catalogue is loaded once
 * and shared; the last test saves user changes and restores the earlier catalogue in a finally
 * block.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Ninject;
using TORMENEX.BLL.Media;
using TORMENEX.Common;
using TORMENEX.Common.Json;
using TORMENEX.Media;
using TORMENEX.Media.Model;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.Media.DomainModels.EncodeParts;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using Xunit;

namespace TORMENEX.Tests
{
    [Collection("ProcessingProvider")]
    public class MediaTests
    {
        /// <summary>
        /// Load(true) gives the predefined catalogue, which the last test shows is unaffected by
        /// changes saved through Save.
        /// </summary>
        static readonly MediaFormatsAndPresets catalogue = new MediaPresetsLoader().Load(true);

        static string Run(string tool, string arguments)
        {
            // Output is read to the end before waiting for exit, so a full pipe cannot stall the
            // child. A nonzero exit code fails the calling test.
            var startInfo = new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(startInfo))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        /// <summary>
        /// A download made by ffmpeg, in a folder whose name has a space and an apostrophe.
        /// </summary>
        static string MakeClip(int seconds)
        {
            var folder = Path.Combine(Path.GetTempPath(), "TORMENEX it's " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var clip = Path.Combine(folder, "clip.avi");
            // Both inputs come from lavfi generators: a test pattern at 160x120 and 25 frames per
            // second, and a sine tone. Each lasts the given number of seconds and is encoded as
            // MPEG-4 video with MP2 audio. The path is quoted because the folder name has a space.
            Run("ffmpeg", string.Format("-v error -f lavfi -i testsrc=duration={0}:size=160x120:rate=25 -f lavfi -i sine=duration={0} -c:v mpeg4 -c:a mp2 \"{1}\"", seconds, clip));
            return clip;
        }

        static string Probe(string file)
        {
            // nw=1:nk=1 prints bare values without section wrappers or keys. Splitting on newlines
            // and dropping empty entries joins them with single spaces, for example each stream's
            // codec, width and height followed by the format name.
            return string.Join(" ", Run("ffprobe", "-v error -show_entries format=format_name:stream=codec_name,width,height -of default=nw=1:nk=1 \"" + file + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// The encode stage into a preset of the catalogue, as a job asks for it.
        /// </summary>
        internal static EncodeData EncodeDataFor(MediaFormatsAndPresets formats, string presetID)
        {
            var preset = formats.FindPresetByID(presetID);
            // Single finds the one format whose presets contain this preset and throws if none or
            // several do.
            var format = formats.GetAllFormats().Single(f => f.Presets.Items.Contains(preset));
            // The preset is stored as JSON, then the format's ID, its extension and the preset's
            // ID are set on EncoderSettings.
            var encodeData = new EncodeData { EncoderSettingsJson = JsonSerializator.Serialize(preset) };
            encodeData.EncoderSettings.BasedOnFormatID = format.ID;
            encodeData.EncoderSettings.BasedOnFormatFileExtension = format.Extension;
            encodeData.EncoderSettings.BasedOnPresetID = preset.ID;
            return encodeData;
        }

        /// <summary>
        /// Pushes the clip's encode stage into the preset, as the program does once a download ends.
        /// </summary>
        static EncodeData Push(ProcessingProvider<EncodeData> provider, string clip, string presetID, out ProcessingFile file)
        {
            var encodeData = EncodeDataFor(catalogue, presetID);
            // The target starts as the clip itself. After encoding, TargetFileName carries the
            // format's extension, as the first test checks with clip.mp4.
            file = new ProcessingFile(encodeData) { TargetFileFolder = Path.GetDirectoryName(clip), TargetFileName = Path.GetFileName(clip) };
            provider.Push(file, encodeData);
            return encodeData;
        }

        /// <summary>
        /// Waits for the stage to stop, then takes it off the provider, as the program does.
        /// </summary>
        static void WaitForEnd(ProcessingProvider<EncodeData> provider, EncodeData encodeData)
        {
            WebTests.WaitUntil(() => !encodeData.IsProcessing);
            // Remove runs only after IsProcessing turns false, so it takes off a finished stage
            // instead of cancelling it.
            provider.Remove(encodeData.ID);
        }

        static ProcessingProvider<EncodeData> CreateProvider()
        {
            // Allows one job at a time. The resolver is static and affects every provider created
            // afterwards, so each test in this collection sets it before use.
            ProcessingProvider.DegreeOfParallelismResolver = () => 1;
            return new StandardKernel(new BLLMediaNinjectModule()).Get<ProcessingProvider<EncodeData>>();
        }

        [Fact]
        public void DownloadIsEncodedIntoPresetsOfTwoFormats()
        {
            var provider = CreateProvider();
            var clip = MakeClip(2);
            ProcessingFile file;

            var encodeData = Push(provider, clip, "mp4_360p", out file);
            WaitForEnd(provider, encodeData);
            Assert.Equal(ProcessingStatus.Completed, encodeData.Status);
            Assert.Equal("clip.mp4", file.TargetFileName);
            // Expects H.264 at 640 by 360 with AAC in an MP4 container, and a ProcessedSize equal
            // to the output file's length.
            Assert.Equal("h264 640 360 aac mov,mp4,m4a,3gp,3g2,mj2", Probe(file.GetTargetFile()));
            Assert.Equal(new FileInfo(file.GetTargetFile()).Length, encodeData.ProcessedSize);

            encodeData = Push(provider, clip, "mp3_192", out file);
            WaitForEnd(provider, encodeData);
            Assert.Equal(ProcessingStatus.Completed, encodeData.Status);
            Assert.Equal("mp3 mp3", Probe(file.GetTargetFile()));
            // The source clip stays, and both outputs sit beside it under its name with each
            // format's extension.
            Assert.Equal(new[] { "clip.avi", "clip.mp3", "clip.mp4" }, Directory.GetFiles(Path.GetDirectoryName(clip)).Select(Path.GetFileName).OrderBy(name => name));
        }

        [Fact]
        public void StoppedEncodeLeavesNoFileAndFailedOneIsFaultedWithFfmpegsMessage()
        {
            var provider = CreateProvider();
            // A 60 second clip keeps the 720p encode running long enough to be removed mid-run.
            var clip = MakeClip(60);
            ProcessingFile file;

            var encodeData = Push(provider, clip, "mp4_720p", out file);
            // ProcessedSize is set once the encode reports progress, so the following Remove
            // cancels a running job.
            WebTests.WaitUntil(() => encodeData.ProcessedSize != null);
            Assert.True(provider.Remove(encodeData.ID));
            WebTests.WaitUntil(() => !encodeData.IsProcessing);
            Assert.Equal(ProcessingStatus.Stopped, encodeData.Status);
            // Only the source is left, so the stopped encode leaves no partial output behind.
            Assert.Equal(new[] { clip }, Directory.GetFiles(Path.GetDirectoryName(clip)));

            // With the source deleted, ffmpeg cannot open its input.
            File.Delete(clip);
            encodeData = Push(provider, clip, "mp3_192", out file);
            WaitForEnd(provider, encodeData);
            Assert.Equal(ProcessingStatus.Faulted, encodeData.Status);
            Assert.Contains("No such file or directory", encodeData.Error);
        }

        [Fact]
        public void FrameRateIsWrittenWithADotInAnyCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes decimals with a comma, so culture-sensitive formatting would
            // give 23,976. The dot is expected both in the generated text and after parsing it
            // back.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var arguments = new FFMpegCmdLineArguments();
                arguments.Parse(catalogue.FindFormatByID("fMKV.mkv"), catalogue.FindPresetByID("mkv_h265"));
                Assert.Contains(" -r 23.976/1 ", arguments.Generate());
                // Parsing the generated command line must give back the same frame rate field.
                arguments.Parse(arguments.Generate());
                Assert.Equal("23.976/1", arguments.CmdVideoFrameRate);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void UserChangesComeBackOnTheNextLoadWhileThePredefinedCatalogueStays()
        {
            Assert.NotNull(catalogue.FindFormatByID("fVCD.mpg"));
            // Every predefined preset must parse and generate arguments without throwing, and none
            // may be marked custom.
            foreach (var format in catalogue.GetAllFormats())
            {
                foreach (var preset in format.Presets.Items)
                {
                    Assert.False(preset.IsCustomPreset);
                    var arguments = new FFMpegCmdLineArguments();
                    arguments.Parse(format, preset);
                    arguments.Generate();
                }
            }

            var loader = new MediaPresetsLoader();
            // original holds the stored catalogue before any change and is saved back in finally,
            // so the stored presets survive even when an assertion fails.
            var original = loader.Load();
            try
            {
                var changed = loader.Load();
                // A preset with a newly generated ID is expected to load back with IsCustomPreset
                // true.
                var custom = new MediaPreset(ObjectID.GenerateNewID()) { Name = "Mine", Index = 2, IsDefault = true, IsEnabledAudioSettings = true, AudioFormatCodecID = "afcMP3" };
                changed.FindFormatByID("fMP3.mp3").Presets.Items.Add(custom);
                changed.FindPresetByID("mp3_192").IsDefault = false;
                changed.FindPresetByID("mp3_192").Index = 3;
                changed.FindFormatByID("fWMA.wma").IsActive = false;
                loader.Save(changed);

                var loaded = loader.Load();
                var mine = loaded.FindPresetByID(custom.ID);
                Assert.True(mine.IsCustomPreset && mine.IsDefault);
                Assert.Equal("afcMP3", mine.AudioFormatCodecID);
                Assert.False(loaded.FindPresetByID("mp3_192").IsDefault);
                Assert.Equal(3, loaded.FindPresetByID("mp3_192").Index);
                Assert.False(loaded.FindFormatByID("fWMA.wma").IsActive);

                // Load(true) ignores every saved change: there is no custom preset, mp3_192 is the
                // default again and WMA is active.
                var predefined = loader.Load(true);
                Assert.Null(predefined.FindPresetByID(custom.ID));
                Assert.True(predefined.FindPresetByID("mp3_192").IsDefault);
                Assert.True(predefined.FindFormatByID("fWMA.wma").IsActive);
            }
            finally
            {
                loader.Save(original);
            }
        }
    }
}
