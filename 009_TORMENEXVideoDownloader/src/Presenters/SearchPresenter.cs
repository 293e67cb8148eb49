using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Localizator;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL.DownloadModules.Abstract;
using TORMENEX.VideoDownloader.Common.Commands;
using TORMENEX.VideoDownloader.Model.Enums;
using TORMENEX.VideoDownloader.ViewModels;
using System.Windows;
using System.Windows.Forms;

namespace TORMENEX.VideoDownloader.Presenters
{
    /// <summary>
    /// Currently declares no members beyond what it gets from BasePresenter.
    /// </summary>
    public class SearchPresenter : BasePresenter
    {
        
    }
}
