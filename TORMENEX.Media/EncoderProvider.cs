using System;
using System.IO;
using System.Diagnostics;
using TORMENEX.Model.Media.DomainModels;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.Media.DomainModels.EncodeParts;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.Media.Model;
using TORMENEX.Media.Model.Encoder;

namespace TORMENEX.Media
{
	/// <summary>
	/// Runs the external encoder for one processing file, writing to a temporary name and then
	/// pointing the file's target name at the encoder's output.
	/// </summary>
	public class EncoderProvider : ProcessingProvider<EncodeData>
	{
		/// <summary>
		/// Appended after the real extension so a partly written output is never mistaken for a
		/// finished file of that format.
		/// </summary>
		private const string encodingSuffix = ".encoding";

		private readonly string pathToFFmpeg = AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>
		/// Initializes a new instance of the EncoderProvider class.
		/// </summary>
		public EncoderProvider()
		{
			// use different path for debugger attached and release state
			if (Debugger.IsAttached)
			{
				// Under a debugger the program folder is the build output folder, so the
				// encoder folder is reached four levels up.
				pathToFFmpeg = new DirectoryInfo(Path.Combine(pathToFFmpeg, @"..\..\..\..\Externals\ffmpeg")).FullName;
			}
			else
			{
				pathToFFmpeg = new DirectoryInfo(pathToFFmpeg).FullName;
			}
		}

		/// <summary>
		/// Main used encoder method
		/// </summary>
		/// <param name="processingFile"></param>
		/// <param name="encodeData"></param>
		protected override void Execute(ProcessingFile processingFile, EncodeData encodeData)
		{
			// Get target file
			var currentTargetFile = processingFile.GetTargetFile();

			// Create temporary name
			var temporaryTargetFile = Path.Combine(processingFile.TargetFileFolder, string.Format(@"{0}{1}{2}", Path.GetFileNameWithoutExtension(processingFile.TargetFileName), encodeData.EncoderSettings.BasedOnFormatFileExtension, encodingSuffix));

			// Generate arguments
			var cmdLineArguments = new FFMpegCmdLineArguments();
			cmdLineArguments.Parse(encodeData.EncoderSettings.BasedOnFormatID, encodeData.EncoderSettings.BasedOnFormatFileExtension, encodeData.EncoderSettings);
			var additionalArguments = cmdLineArguments.Generate();

			using (var mediaEncoder = new MediaEncoder(pathToFFmpeg, currentTargetFile, temporaryTargetFile, additionalArguments, encodeData.CancellationTokenSource.Token))
			{
				// Size is only an estimate while encoding runs; both values are overwritten with
				// the real processed size once Encode returns.
				mediaEncoder.OnProgress += encoder =>
				{
					encodeData.Size = mediaEncoder.GetEstimatedSize();
					encodeData.ProcessedSize = mediaEncoder.ProcessedSize;
				};
				try
				{
					mediaEncoder.Encode(true);
					encodeData.Size = mediaEncoder.ProcessedSize;
					encodeData.ProcessedSize = mediaEncoder.ProcessedSize;

					// The target name is taken from the encoder's reported output file rather than
					// the temporary name built above, so later steps follow whatever file the
					// encoder ended with.
					processingFile.TargetFileName = Path.GetFileName(mediaEncoder.TargetFile);
				}
				catch (Exception)
				{
					throw;
				}
			}
		}
	}
}
