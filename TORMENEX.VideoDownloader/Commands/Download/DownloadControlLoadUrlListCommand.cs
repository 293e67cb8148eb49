using System.IO;
using System.Linq;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Common.Tremble;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.GUI;
using TORMENEX.GUI.Misc;
using TORMENEX.Model.DomainModels.Abstract;


namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Downloads each link of a text file the user picks, one link a line, as the link list saves
	/// them.
	/// </summary>
	public class DownloadControlLoadUrlListCommand : DownloadControlCommand<DownloadViewModel>
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			string fileName = GUIUtils.SelectFile(Localizator.Localizate(Localizator.CreateString("LoadUrllist")), "Text|*.txt");
			if (fileName.Length > 0)
				LoadUrlList(fileName);
		}

		internal void LoadUrlList(string fileName)
		{
			foreach (string url in File.ReadAllLines(fileName).Where(line => line.Trim().Length > 0))
				Presenter.CreateDownloadFromUrl(url.Trim());
		}
	}
}
