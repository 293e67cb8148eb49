using System.IO;
using System.Threading;

namespace TORMENEX.Media.Model.Encoder
{
	/// <summary>
	/// Encodes one source file with ffmpeg into a temporary file, which then takes its final name:
	/// the temporary name without its last extension.
	/// </summary>
	public class MediaEncoder : FFMpegRunner
	{
		private readonly string sourceFile;
		private readonly string temporaryTargetFile;
		private readonly string additionalArguments;

		/// <summary>
		/// The final file, which exists once Encode returns.
		/// </summary>
		public string TargetFile { get; private set; }

		public MediaEncoder(string ffmpegFolder, string sourceFile, string temporaryTargetFile, string additionalArguments, CancellationToken token)
			: base(ffmpegFolder, token)
		{
			this.sourceFile = sourceFile;
			this.temporaryTargetFile = temporaryTargetFile;
			this.additionalArguments = additionalArguments;
			TargetFile = Path.Combine(Path.GetDirectoryName(temporaryTargetFile), Path.GetFileNameWithoutExtension(temporaryTargetFile));
		}

		/// <summary>
		/// Encodes and renames the result; a file of the final name, the source itself included, is
		/// replaced when replaceExistingFile is set, otherwise the rename throws.
		/// </summary>
		public void Encode(bool replaceExistingFile)
		{
			Run(new[] { sourceFile }, additionalArguments, temporaryTargetFile);

			if (replaceExistingFile && File.Exists(TargetFile))
				File.Delete(TargetFile);
			File.Move(temporaryTargetFile, TargetFile);
		}
	}
}
