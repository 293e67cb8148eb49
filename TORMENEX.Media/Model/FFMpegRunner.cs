using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace TORMENEX.Media.Model
{
	/// <summary>
	/// Runs ffmpeg once over input files into one output file, reporting progress read from
	/// "-progress pipe:1". ffmpeg is taken from the given folder, or else from PATH. Cancelling the
	/// token kills ffmpeg and removes the output file.
	/// </summary>
	public abstract class FFMpegRunner : IDisposable
	{
		private static readonly Regex durationRegex = new Regex(@"Duration: (?<hours>\d+):(?<minutes>\d+):(?<seconds>[\d.]+)");
		// Last lines of ffmpeg's error output kept for the exception message.
		private const int errorTailLength = 10;

		private readonly string ffmpegFolder;
		private readonly CancellationToken token;
		private Process process;
		private TimeSpan duration;
		private TimeSpan processedTime;

		/// <summary>
		/// Raised on each progress report of ffmpeg, about twice a second.
		/// </summary>
		public event Action<FFMpegRunner> OnProgress;

		/// <summary>
		/// Bytes written so far; the output file's size once Run returns.
		/// </summary>
		public long ProcessedSize { get; private set; }

		protected FFMpegRunner(string ffmpegFolder, CancellationToken token)
		{
			this.ffmpegFolder = ffmpegFolder;
			this.token = token;
		}

		/// <summary>
		/// Output size extrapolated from the time processed against the longest input's duration.
		/// It stays above ProcessedSize while ffmpeg runs, since a stage whose size equals its
		/// processed size counts as completed.
		/// </summary>
		public long GetEstimatedSize()
		{
			var estimatedSize = ProcessedSize;
			if (processedTime.Ticks > 0 && duration > processedTime)
				estimatedSize = (long)(ProcessedSize * (duration.TotalSeconds / processedTime.TotalSeconds));

			return Math.Max(estimatedSize, ProcessedSize + 1);
		}

		/// <summary>
		/// Runs "ffmpeg -i input... arguments output" and returns when ffmpeg ends; throws
		/// OperationCanceledException when the token is cancelled, and an exception with the end of
		/// ffmpeg's error output when it fails. In both cases the output file is removed, so the
		/// arguments should hold "-y" to have ffmpeg write that file anew.
		/// </summary>
		protected void Run(IEnumerable<string> inputFiles, string arguments, string outputFile)
		{
			token.ThrowIfCancellationRequested();

			var inputs = string.Join(" ", inputFiles.Select(file => "-i " + Quote(file)));
			var startInfo = new ProcessStartInfo(GetFFMpegFile(ffmpegFolder), string.Format("-hide_banner -nostdin -nostats -progress pipe:1 {0} {1} {2}", inputs, arguments, Quote(outputFile)))
			{
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};

			var errorTail = new Queue<string>();
			process = Process.Start(startInfo);
			using (token.Register(Kill))
			{
				var errorReader = Task.Run(() =>
				{
					string line;
					while ((line = process.StandardError.ReadLine()) != null)
						ReadErrorLine(line, errorTail);
				});

				string progressLine;
				while ((progressLine = process.StandardOutput.ReadLine()) != null)
					ReadProgressLine(progressLine);

				errorReader.Wait();
				process.WaitForExit();
			}

			if (token.IsCancellationRequested || process.ExitCode != 0)
			{
				if (File.Exists(outputFile))
					File.Delete(outputFile);
				token.ThrowIfCancellationRequested();
				throw new Exception(string.Format("ffmpeg exited with code {0}: {1}", process.ExitCode, string.Join(Environment.NewLine, errorTail)));
			}

			ProcessedSize = new FileInfo(outputFile).Length;
		}

		private void ReadErrorLine(string line, Queue<string> errorTail)
		{
			var match = durationRegex.Match(line);
			if (match.Success)
			{
				var inputDuration = new TimeSpan(int.Parse(match.Groups["hours"].Value), int.Parse(match.Groups["minutes"].Value), 0) + TimeSpan.FromSeconds(double.Parse(match.Groups["seconds"].Value, CultureInfo.InvariantCulture));
				if (inputDuration > duration)
					duration = inputDuration;
			}

			errorTail.Enqueue(line);
			if (errorTail.Count > errorTailLength)
				errorTail.Dequeue();
		}

		private void ReadProgressLine(string line)
		{
			long value;
			var pair = line.Split('=');
			if (pair.Length != 2)
				return;

			if (pair[0] == "total_size" && long.TryParse(pair[1], out value))
				ProcessedSize = value;
			else if (pair[0] == "out_time_us" && long.TryParse(pair[1], out value))
				processedTime = TimeSpan.FromTicks(value * 10);
			else if (pair[0] == "progress" && OnProgress != null)
				OnProgress(this);
		}

		private void Kill()
		{
			try
			{
				if (!process.HasExited)
					process.Kill();
			}
			catch (InvalidOperationException)
			{
				// ffmpeg ended between the check and the kill.
			}
		}

		/// <summary>
		/// ffmpeg (ffmpeg.exe on Windows) from the given folder when it is there, else the bare name,
		/// which the system looks up on PATH.
		/// </summary>
		private static string GetFFMpegFile(string folder)
		{
			foreach (var name in new[] { "ffmpeg.exe", "ffmpeg" })
			{
				if (!string.IsNullOrEmpty(folder) && File.Exists(Path.Combine(folder, name)))
					return Path.Combine(folder, name);
			}

			return "ffmpeg";
		}

		/// <summary>
		/// Puts a path in double quotes so it reaches ffmpeg whole. Mono splits the arguments
		/// shell-style, so '\' and '"' are escaped there; Windows takes the backslashes of a path
		/// literally.
		/// </summary>
		private static string Quote(string path)
		{
			if (Path.DirectorySeparatorChar == '/')
				path = path.Replace(@"\", @"\\").Replace("\"", "\\\"");

			return "\"" + path + "\"";
		}

		public void Dispose()
		{
			if (process != null)
			{
				Kill();
				process.Dispose();
				process = null;
			}
		}
	}
}
