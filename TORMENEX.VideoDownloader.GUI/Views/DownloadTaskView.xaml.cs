using System.Windows.Controls;
using TORMENEX.GUI;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.VideoDownloader.GUI.Views
{
    /// <summary>
    /// The add-download dialog's content: the link, its site and quality, the format and preset to
    /// convert to, the folder, and whether to start now; the dialog window supplies OK and Cancel.
    /// </summary>
    public partial class DownloadTaskView : UserControl, IView
    {
        public DownloadTaskView()
        {
            InitializeComponent();

            this.lblSourceValue.Text = Localizator.CreateString("Url");
            this.lblSourceType.Text = Localizator.CreateString("SourceType");
            this.lblSourceQuality.Text = Localizator.CreateString("Quality");
            this.chbShouldConvertToFormat.Title = Localizator.CreateString("ConvertToFormat");
            this.lblTargetFormat.Text = Localizator.CreateString("Format");
            this.lblTargetPreset.Text = Localizator.CreateString("Preset");
            this.lblTargetFolder.Text = Localizator.CreateString("TargetFolder");
            this.chbShouldDownloadLater.Title = Localizator.CreateString("DownloadLater");
        }

        public IViewModel ViewModel
        {
            get { return this.DataContext as IViewModel; }
            set
            {
                // A batch, and quick-add text, may hold several links, one a line; the mode is
                // chosen before the text is bound, so the text goes into the box shown.
                string sourceType = value == null ? null : ((dynamic)value).SourceType;
                this.selSourceValue.Mode = sourceType == "BatchURLs" || sourceType == "QuickAdd" ? SelectorMode.Multiple : SelectorMode.Single;
                this.DataContext = value;
            }
        }
    }
}
