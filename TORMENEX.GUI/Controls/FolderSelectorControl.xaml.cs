/*
 * Folder picker control: the user types a path into a combo box, each change of that text starts
 * an asynchronous reload of matching subfolders, and two buttons either open the typed path or
 * choose a folder in a dialog. Text holds the raw typed value in a dependency property.
 * SelectedFolder exposes that value only when it names an existing directory. FoldersLoader is
 * handed to the Folders collection once in the constructor and turns a filter string into at most
 * 100 suggestion items. Errors from the file system, the shell and the dialog are logged and do
 * not reach the caller.
 */
using TORMENEX.Common;
using TORMENEX.GUI.Controls.Interfaces;
using TORMENEX.GUI.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Логика взаимодействия для FolderSelectorControl.xaml
    /// </summary>
    public partial class FolderSelectorControl : BaseControl, IFolderSelector
    {
        #region Properties

        public string SelectedFolder
        {
            get
            {
                var res = String.Empty;
                // Gives an empty string, not null, when Text is empty, shorter than three
                // characters or not an existing directory.
                if (IsDirectoryExists(Text))
                {
                    res = Text;
                }
                return res;
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        public ViewModelCollectionWithDataLoader Folders { get; private set; }

        #endregion

        public FolderSelectorControl()
        {
            InitializeComponent();
            btnBrowse.Title = Localizator.CreateString("BrowseFolder");
            btnOpen.Title = Localizator.CreateString("Open");
            // The collection keeps the loader delegate, and the combo box shows whatever items it
            // loads.
            Folders = new ViewModelCollectionWithDataLoader(FoldersLoader);
            innerComboBox.ItemsSource = Folders;
        }

        /// <summary>
        /// Each change of the typed path reloads the suggestions for it.
        /// </summary>
        void innerComboBox_FilterChanged(BaseControl sender, string filter)
        {
            Folders.DataLoaderFilter = filter;
            Folders.AsyncLoad();
        }

        #region Methods

        IEnumerable<ViewModelCollectionItem> FoldersLoader(string filter, CancellationToken cancellationToken)
        {
            var res = new List<ViewModelCollectionItem>();
            var path = filter;
            // Short input gives no suggestions, so "C:" lists nothing while "C:\" is searched.
            if (String.IsNullOrEmpty(path) || path.Length < 3)
            {
                return res;
            }
            DirectoryInfo di = null;
            try
            {
                di = new DirectoryInfo(path);
                // A path that does not exist is cut back to its last backslash, so "C:\Wind"
                // becomes "C:\" and that folder's children are listed; if the only backslash is at
                // index 0, the path is kept as typed.
                if (!System.IO.Directory.Exists(path))
                {
                    var ind = path.LastIndexOf("\\");
                    if (ind > 0)
                    {
                        path = path.Substring(0, ind + 1);
                        di = new DirectoryInfo(path);
                    }
                }
                else if (!path.EndsWith("\\"))
                {
                    // An existing folder without a trailing backslash lists its parent, so
                    // "C:\Windows" searches "C:\"; with the backslash, its own children are
                    // searched.
                    di = di.Parent;
                }
            }
            catch (Exception ex)
            {
                // If the DirectoryInfo constructor throws, di stays null and the check below
                // returns no items.
                Log.Error(ex);
            }

            if (di == null)
            {
                return res;
            }
            try
            {
                var index = 0;
                // Subfolders are matched against the whole typed filter, not the trimmed path, so
                // "C:\Windows" keeps "C:\Windows" and "C:\Windows.old" from "C:\" and drops the
                // others.
                foreach (var s in di.GetDirectories().Select(dir =>
                { return dir.FullName; }).Where(d => Utils.ContainsCaseInsensitive(d, filter)).Take(100).ToList())
                {
                    // Each item is keyed by its position as a string, and the full path is stored
                    // in Description.
                    var currentFolder = new ViewModelCollectionItem(index.ToString());
                    currentFolder.Description = s;
                    res.Add(currentFolder);
                    index++;
                }
            }
            catch (Exception ex)
            {
                // The listing is materialized before the loop, so a failure in GetDirectories
                // leaves the result empty.
                Log.Error(ex);
            }
            return res;
        }

        void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // Gives the typed text to the shell; an empty or missing path only produces a log
                // entry.
                System.Diagnostics.Process.Start(Text);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (var browser = new FolderBrowserDialog())
                {
                    // The dialog starts at the current text, and Text changes only when the user
                    // confirms with OK.
                    browser.SelectedPath = Text;
                    if (browser.ShowDialog() == DialogResult.OK)
                    {
                        Text = browser.SelectedPath;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        bool IsDirectoryExists(string path)
        {
            // Uses the same three-character minimum as FoldersLoader.
            return !String.IsNullOrEmpty(path) && path.Length > 2 && System.IO.Directory.Exists(path);
        }

        #endregion

        #region DependencyProperties

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(FolderSelectorControl), new UIPropertyMetadata(String.Empty));

        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(FolderSelectorControl), new UIPropertyMetadata(false));

        #endregion

        #region Interface Members

        /// <summary>
        /// Explicit interface members forward to the control's own TabIndex and Margin.
        /// </summary>
        int IBaseControl.TabIndex { get { return TabIndex; } set { TabIndex = value; } }
        Thickness IBaseControl.Margin { get { return Margin; } set { Margin = value; } }

        #endregion
    }
}
