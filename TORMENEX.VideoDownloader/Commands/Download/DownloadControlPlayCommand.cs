/*
 * Execute turns the command parameter into download ids through the base class and hands each id,
 * in order, to the downloads module's preview call.
 */
using System.Windows;
using TORMENEX.Model;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Common.Tremble;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.GUI;
using TORMENEX.GUI.Misc;
using TORMENEX.VideoDownloader.Abstract;


namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Plays each selected download's file, or the row's own, in the default player.
	/// </summary>
	public class DownloadControlPlayCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
	{
		/// <summary>
		/// Always enabled: the parameter is not checked here.
		/// </summary>
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			// An empty id list does nothing; several ids start one preview each.
			foreach (string id in GetIDs(parameter))
				DownloadsModule.Preview(id);
		}
	}
}
