using TORMENEX.GUI.Abstract;
using System.Windows.Input;

namespace TORMENEX.VideoDownloader.ViewModels
{
    /// <summary>
    /// Main window view model
    /// </summary>
    class MainWindowViewModel
    {
        #region Fields
        /// <summary>
        /// Commands are set from outside; this model only holds them for the main window to bind
        /// to.
        /// </summary>
        ICommand _AboutWindowCommand;
        ICommand _ShowHideWindowCommand;
        ICommand _ExitWindowCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Command show about window
        /// </summary>
        public ICommand AboutWindowCommand
        {
            get { return _AboutWindowCommand; }
            set { _AboutWindowCommand = value; }
        }

        /// <summary>
        /// Command show/hide window
        /// </summary>
        public ICommand ShowHideWindowCommand
        {
            get { return _ShowHideWindowCommand; }
            set { _ShowHideWindowCommand = value; }
        }

        /// <summary>
        /// Command exit window
        /// </summary>
        public ICommand ExitWindowCommand
        {
            get { return _ExitWindowCommand; }
            set { _ExitWindowCommand = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public MainWindowViewModel()
        {
        }
        #endregion
    }
}
