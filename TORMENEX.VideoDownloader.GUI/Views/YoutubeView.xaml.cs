/*
 * Hosts a web browser control in a ribbon layout and wires its actions to commands taken from the
 * view model. The view model is read through dynamic, so its browse, download, clear, search and
 * double-click command members are looked up by name at run time.
 */
using TORMENEX.Common;
using TORMENEX.GUI;
using TORMENEX.GUI.Abstract;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TORMENEX.VideoDownloader.GUI.Views
{
    public partial class YoutubeView : UserControl, IView
    {
        public YoutubeView()
        {
            InitializeComponent();

            this.webBrowserControl.AddControlsToRibbon(this.ribbonControl);
        }

        public IViewModel ViewModel
        {
            get { return this.DataContext as IViewModel; }
            set
            {
                this.DataContext = value;
                dynamic viewModel = value;
                // If the model lacks any of these four command members, the setter throws a
                // runtime binder error after DataContext has already been set.
                this.webBrowserControl.AssignCommands(
                    viewModel.YoutubeBrowseCommand, 
                    viewModel.YoutubeDownloadCommand, 
                    viewModel.YoutubeClearCommand, 
                    viewModel.YoutubeSearchCommand);
            }
        }

        /// <summary>
        /// A link that a browser or a second copy hands in goes into the search text, which the
        /// view model takes as typed.
        /// </summary>
        public string IEBrowserURL
        {
            get { return this.webBrowserControl.yfcWatch.Text; }
            set { this.webBrowserControl.yfcWatch.Text = value; }
        }

        private void webBrowserControl_ListViewItemDoubleClicked(ListViewItem listViewItem)
        {
            // Errors here, such as a missing command or a null DataContext, are logged rather than
            // thrown. The command runs with a null parameter.
            try
            {
                dynamic viewModel = this.DataContext;
                ICommand command = viewModel.YoutubeDoubleClickCommand;
                command.Execute(null);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
