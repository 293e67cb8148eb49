/*
 * Builds the settings dialog as a horizontal tab control. Each tab is a separate settings control
 * that the constructor creates once, with a localized title and a fixed tab id. Setting ViewModel
 * passes the same model to every tab except About, which gets the model's About property instead.
 * The setter relies on the tab fields that the constructor fills.
 */
using System.Windows;
using System.Windows.Controls;
using TORMENEX.GUI;
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader.GUI.Controls.Settings;
using TORMENEX.GUI.Controls;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.VideoDownloader.GUI.Views
{
    public partial class SettingsView : UserControl, IView
    {
        private SettingsGeneralControl settingsGeneralControl;
        private SettingsIntegrationControl settingsIntegrationControl;
        private SettingsNetworkControl settingsNetworkControl;
        private SettingsSearchControl settingsSearchControl;
        private SettingsUpdateControl settingsUpdateControl;
        private SettingsHistoryControl settingsHistoryControl;
        private SettingsAboutControl aboutControl;
        private SettingsMediaFormatsAndPresetsControl settingsMediaFormatsAndPresetsControl;

        public SettingsView()
        {
            InitializeComponent();

            this.btnOK.Title = Localizator.CreateString("OK");
            this.btnCancel.Title = Localizator.CreateString("Cancel");

            // The tab control field is used through its ITabControl interface to set the
            // orientation and add the tabs, in the order below.
            ITabControl tabControl = this.tabControl;
            tabControl.IsHorizontalOrientation = true;

            // Each field keeps its tab control for the ViewModel setter. The first argument to
            // AddTab is the tab id and the second is its localized header.
            settingsGeneralControl = new SettingsGeneralControl();
            tabControl.AddTab("tbGeneral", Localizator.CreateString("General"), settingsGeneralControl);
            settingsIntegrationControl = new SettingsIntegrationControl();
            tabControl.AddTab("tbIntegration", Localizator.CreateString("Integration"), settingsIntegrationControl);
            settingsNetworkControl = new SettingsNetworkControl();
            tabControl.AddTab("tbNetwork", Localizator.CreateString("Network"), settingsNetworkControl);
            settingsSearchControl = new SettingsSearchControl();
            tabControl.AddTab("tbSearch", Localizator.CreateString("Search"), settingsSearchControl);
            settingsMediaFormatsAndPresetsControl = new SettingsMediaFormatsAndPresetsControl();
            tabControl.AddTab("tbSettingsVideoAudioFormats", Localizator.CreateString("Formats"), settingsMediaFormatsAndPresetsControl);
            // Keeps the formats tab 110 units shorter than the view, leaving room for the tab
            // headers and the OK/Cancel row. For example, at a view height of 600 the tab gets
            // 490; a view shorter than 110 gives it no height.
            this.SizeChanged += (s, e) => settingsMediaFormatsAndPresetsControl.Height = System.Math.Max(0, ActualHeight - 110);
            settingsUpdateControl = new SettingsUpdateControl();
            tabControl.AddTab("tbUpdate", Localizator.CreateString("Update"), settingsUpdateControl);
            settingsHistoryControl = new SettingsHistoryControl();
            tabControl.AddTab("tbHistory", Localizator.CreateString("History"), settingsHistoryControl);
            aboutControl = new SettingsAboutControl();
            tabControl.AddTab("tbAbout", Localizator.CreateString("About"), aboutControl);
        }

        public IViewModel ViewModel
        {
            get { return this.DataContext as IViewModel; }
            set
            {
                // The view's own DataContext is set first. Each tab control is then set
                // explicitly, so every tab binds to the same model.
                this.DataContext = value;
                settingsGeneralControl.DataContext = value;
                settingsIntegrationControl.DataContext = value;
                settingsNetworkControl.DataContext = value;
                settingsSearchControl.DataContext = value;
                settingsUpdateControl.DataContext = value;
                settingsHistoryControl.DataContext = value;
                settingsMediaFormatsAndPresetsControl.DataContext = value;
                // About is read through dynamic, so it is resolved at run time. A null model, or
                // one with no About member, makes the setter throw a runtime binder error after
                // the other tabs have already received the model.
                aboutControl.DataContext = ((dynamic)value).About;
            }
        }
    }
}
