/*
 * Builds the main window around the three screen views it is given, shows them as tabs, and adds a
 * tray icon whose left click and context menu run the main window view model's commands with this
 * window as their parameter. The constructor stores the new window in the static Instance and
 * hands the icon to TORMENEX.GUI.Misc.Windows, so other code can reach both. BringToFront brings
 * the window back into view, and closing the window disposes the icon.
 */
using H.NotifyIcon;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using TORMENEX.GUI;
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader.GUI.Views;
using TORMENEX.VideoDownloader.ViewModels;

namespace TORMENEX.VideoDownloader
{
    /// <summary>
    /// The main window: the search, downloads and settings screens in tabs, and the tray icon
    /// whose menu runs the main window view model's commands on this window.
    /// </summary>
    public class YouTubeDownloaderWindow : Window
    {
        public static YouTubeDownloaderWindow Instance { get; private set; }

        /// <summary>
        /// The search screen, where a link handed in by a browser or another copy goes.
        /// </summary>
        public YoutubeView SearchPage { get; private set; }

        private readonly TaskbarIcon taskbarIcon;

        internal YouTubeDownloaderWindow(MainWindowViewModel viewModel, IView searchView, IView downloadView, IView settingsView)
        {
            // Instance is set by every construction, so it always refers to the window made last.
            Instance = this;
            Title = "TORMENEX VideoDownloader";
            Width = 1000;
            Height = 700;
            DataContext = viewModel;
            // The cast throws InvalidCastException if searchView is not a YoutubeView.
            SearchPage = (YoutubeView)searchView;

            var tabControl = new TORMENEX.GUI.Controls.TabControl();
            tabControl.AddTab("Youtube", Localizator.CreateString("Search"), searchView);
            tabControl.AddTab("Download", Localizator.CreateString("Download"), downloadView);
            tabControl.AddTab("Settings", Localizator.CreateString("Settings"), settingsView);
            Content = tabControl;

            taskbarIcon = new TaskbarIcon
            {
                Icon = SystemIcons.Application,
                ToolTipText = Title,
                LeftClickCommand = viewModel.ShowHideWindowCommand,
                LeftClickCommandParameter = this,
                ContextMenu = new ContextMenu()
            };
            taskbarIcon.ContextMenu.Items.Add(CreateMenuItem("About", viewModel.AboutWindowCommand));
            taskbarIcon.ContextMenu.Items.Add(CreateMenuItem("ShowHide", viewModel.ShowHideWindowCommand));
            taskbarIcon.ContextMenu.Items.Add(CreateMenuItem("Exit", viewModel.ExitWindowCommand));
            // ForceCreate makes the icon appear even though it is never added to the window's
            // content.
            taskbarIcon.ForceCreate();
            TORMENEX.GUI.Misc.Windows.TaskbarIcon = taskbarIcon;
        }

        public void BringToFront()
        {
            // Show comes first so that a hidden window becomes visible; a minimized one is then
            // restored to Normal before Activate brings it forward.
            Show();
            if (WindowState == WindowState.Minimized)
                WindowState = WindowState.Normal;
            Activate();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Disposing the icon removes it from the notification area when the window closes.
            taskbarIcon.Dispose();
            base.OnClosed(e);
        }

        private MenuItem CreateMenuItem(string title, System.Windows.Input.ICommand command)
        {
            var menuItem = new MenuItem { Command = command, CommandParameter = this };
            // The header is bound through Localizator to the title key instead of being set as
            // fixed text.
            Localizator.Localizate(menuItem, HeaderedItemsControl.HeaderProperty, Localizator.CreateString(title));
            return menuItem;
        }
    }
}
