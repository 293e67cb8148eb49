/*
 * Static helpers for the WPF client cover file and folder pickers, file copying, license
 * installation, bitmap and icon conversion, visual-tree searches and dispatcher marshalling. File
 * copying is done three ways: plainly, as one batched shell operation, or through an elevated cmd.
 * LoadLicense chains several of these: SelectFile picks the archive, Zipper unpacks it in the temp
 * folder, CopyFileAsAdmin places the result in the install folder, and MessageBoxView reports the
 * outcome. CopyFiles first probes the target with CheckDeniedAccessToFolder, so a folder silently
 * redirected by file virtualization fails before any copy starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TORMENEX.Common;
using TORMENEX.Common.Zip;
using TORMENEX.GUI.Helpers;
using TORMENEX.GUI.Views;

namespace TORMENEX.GUI
{
    public static class GUIUtils
    {
		/// <summary>
		/// Returns true only when a license was picked and installed. Cancelling the picker returns
		/// false quietly, while any failure is logged, shown in an error box and also returns
		/// false.
		/// </summary>
		public static bool LoadLicense(String installDir)
		{
			bool res = true;
			try
			{
				String fileName = SelectFile(Localizator.Localizate(Localizator.CreateString("LoadLicenseFromFile")), "License files (*.lic)|*.lic", "");
				if (!String.IsNullOrEmpty(fileName))
				{
					String tempDir = Path.GetTempPath();
					// The .lic file is treated as a zip archive, so it is copied to the temp
					// folder with a .zip extension before unpacking; the finally block removes
					// that copy even when unpacking fails.
					String tempZipFile = Path.Combine(tempDir, (Path.GetFileNameWithoutExtension(fileName) ?? "") + ".zip");
					File.Copy(fileName, tempZipFile);
					try
					{
						Zipper.UnZip(tempZipFile, tempDir);
					}
					finally
					{
						File.Delete(tempZipFile);
					}

					// Example: picking "site_7f3.lic" gives "site_7f3.license", the parser takes
					// "7f3" as the nonce, and the file expected in the temp folder after unpacking
					// is "site.license".
					String unZipLicenseFileName = (Path.GetFileNameWithoutExtension(fileName) ?? "") + ".license";
					String fileNonce = licenseFileParser.Match(unZipLicenseFileName).Groups["nonce"].Value;
					
					String newLicenseFileName = unZipLicenseFileName.Replace("_" + fileNonce, "");
					String newLicenseFile = Path.Combine(tempDir, newLicenseFileName);
					try
					{
						// A false result is turned into an exception so the shared catch reports
						// it; the extracted license is deleted from temp either way.
						if (!CopyFileAsAdmin(newLicenseFile, installDir))
							throw new Exception("License was not installed");

						MessageBoxView.ShowInformation("Load license", "The license file has been installed successfully.\r\nThe program will be restarted to apply the license.");
					}
					finally
					{
						File.Delete(newLicenseFile);
					}
				}
				else
					res = false;
			}
			catch (Exception ex)
			{
				res = false;
				Log.Error(ex);
				MessageBoxView.ShowError(ex);
			}

			return res;
		}

		public static System.Drawing.Icon GetSmallIcon(String path)
        {
            return IconHelper.GetSmallIcon(path);
        }

		/// <summary>
		/// Splits "name_nonce.ext", where name and nonce hold no underscores and the extension is
		/// everything after the dot; the match is unanchored, so the first such run in the file
		/// name is used.
		/// </summary>
		private static readonly Regex licenseFileParser = new Regex(@"(?<pureName>[^_]+)_(?<nonce>[^_]+)[.](?<ext>.+)");

		#region CreateBitmapImage

		/// <summary>
		/// Returns null for null input and, after logging, for bytes that cannot be decoded.
		/// </summary>
		public static BitmapImage CreateBitmapImage(byte[] imageBytes)
		{
			try
			{
				if (imageBytes == null)
					return null;
				var bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				// OnLoad reads the whole stream during EndInit, so the bitmap no longer depends on
				// the MemoryStream; Freeze makes it read-only and usable from other threads.
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = new MemoryStream(imageBytes);
				bitmapImage.EndInit();
				bitmapImage.Freeze();
				return bitmapImage;
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				return null;
			}
		}

		#endregion

		#region CreateDataTemplateForListViewItemData (string binding, Action<DataTemplate> formatDataTemplate)

		public static DataTemplate CreateDataTemplateForListViewItemData(Type controlTemplate, Action<FrameworkElementFactory> propertySetter)
		{
			return CreateDataTemplateForTileViewItemData(controlTemplate, true, propertySetter);
		}

		#endregion

		#region CreateDataTemplateForTileViewItemData (string binding)

		/// <summary>
		/// propertySetter lets callers set bindings or values on the inner control factory before
		/// it is placed in the tree.
		/// </summary>
		public static DataTemplate CreateDataTemplateForTileViewItemData(Type controlTemplate, Boolean isUseBorder, Action<FrameworkElementFactory> propertySetter)
		{
			var dataTemplate = new DataTemplate();

			var controlFactory = new FrameworkElementFactory(controlTemplate);
			if (propertySetter != null)
				propertySetter(controlFactory);

			if (isUseBorder)
			{
				var border = new FrameworkElementFactory(typeof(Border));
				// Only the right and bottom edges are drawn, so neighbouring items share one
				// silver line. The negative margin pushes the border past the item slot (8 left, 4
				// right, 2 top and bottom), and the padding keeps the control off the lines.
				border.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 1, 1));
				border.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
				border.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
				border.SetValue(Border.BorderBrushProperty, Brushes.Silver);
				border.SetValue(FrameworkElement.MarginProperty, new Thickness(-8, -2, -4, -2));
				border.SetValue(Border.PaddingProperty, new Thickness(2, 2, 4, 2));
				border.AppendChild(controlFactory);

				dataTemplate.VisualTree = border;
			}
			else
			{
				dataTemplate.VisualTree = controlFactory;
			}

			return dataTemplate;
		}

		#endregion

		#region BindToName (FrameworkElement innerControl, DependencyProperty innerControlProperty, Type controlType)


		/// <summary>
		/// bind innerControl.innerControlProperty to parent name (SourceControl) to display names in VSTemplate Designer (works only in designer mode).
		/// </summary>
		/// <param name="innerControl">nested control to which to binding</param>
		/// <param name="innerControlProperty">innerControl property</param>
		/// <param name="controlType">type of element in VSTemplate Designer SourceControl</param>
		public static void BindToName(FrameworkElement innerControl, DependencyProperty innerControlProperty, Type controlType)
		{
			// Outside the designer no binding is set, so runtime values of the property are left
			// alone.
			if (!IsDesignMode(innerControl))
				return;

			innerControl.SetBinding(innerControlProperty, new Binding("Name") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, controlType, 1) });
		}
		#endregion

		#region Icon

		[DllImport("gdi32.dll", SetLastError = true)]
		private static extern bool DeleteObject(IntPtr hObject);

		public static ImageSource ToImageSource(System.Drawing.Icon icon)
		{
			using (var bitmap = icon.ToBitmap())
			{
				// GetHbitmap creates a GDI handle the caller must free; DeleteObject releases it
				// right after conversion, and a failed release raises Win32Exception from the last
				// error recorded through SetLastError.
				var hBitmap = bitmap.GetHbitmap();

				ImageSource wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
					BitmapSizeOptions.FromEmptyOptions());
				if (!DeleteObject(hBitmap))
				{
					throw new Win32Exception();
				}
				return wpfBitmap;
			}
		}

		#endregion

		#region GetParentWindow

		/// <summary>
		/// Returns null when no visual ancestor is a Window.
		/// </summary>
		public static Window GetParentWindow(DependencyObject child)
		{
			DependencyObject parent = VisualTreeHelper.GetParent(child);
			while (parent != null && !(parent is Window))
			{
				parent = VisualTreeHelper.GetParent(parent);
			}

			return parent as Window;
		}
		#endregion

		#region FindElement

		/// <summary>
		/// Depth-first, pre-order search: each child is checked and then its whole subtree before
		/// the next sibling; the first element whose Name equals name is returned, or null.
		/// </summary>
		public static DependencyObject FindNamedElementInVisualTree(DependencyObject parent, String name)
		{
			int children = VisualTreeHelper.GetChildrenCount(parent);

			for (int i = 0; i < children; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);

				if (((String)child.GetValue(FrameworkElement.NameProperty)) == name)
				{
					return child;
				}
				else
				{
					child = FindNamedElementInVisualTree(child, name);
					if (child != null)
						return child;
				}

			}
			return null;
		}

		/// <summary>
		/// Uses the same order as the name search but matches the exact runtime type only, so
		/// subclasses are not found. An element of stopOnElementType is returned as soon as it is
		/// met, before its own type or subtree is checked, so callers must check the result's type
		/// to tell a stop from a match.
		/// </summary>
		public static DependencyObject FindTypedElementInVisualTree(DependencyObject parent, Type elementType, Type stopOnElementType)
		{
			int children = VisualTreeHelper.GetChildrenCount(parent);

			for (int i = 0; i < children; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				if (stopOnElementType != null && child.GetType() == stopOnElementType)
					return child;

				if (child.GetType() == elementType)
				{
					return child;
				}
				else
				{
					child = FindTypedElementInVisualTree(child, elementType, stopOnElementType);
					if (child != null)
						return child;
				}

			}
			return null;
		}
		#endregion

		#region InvokeInMainThread BeginInvokeInMainThread
		/// <summary>
		/// Does nothing without a WPF Application. On the dispatcher thread the action runs at
		/// once; from another thread it is queued and this call returns without waiting.
		/// </summary>
		public static void BeginInvokeInMainThread(Action method)
		{
			if (Application.Current == null)
				return;
			if (System.Threading.Thread.CurrentThread.ManagedThreadId != Application.Current.Dispatcher.Thread.ManagedThreadId)
				Application.Current.Dispatcher.BeginInvoke(method);
			else
				method();
		}

		/// <summary>
		/// A call from another thread blocks until the dispatcher has run the action, and
		/// exceptions from it reach the caller.
		/// </summary>
		public static void InvokeInMainThread(Action method)
		{
			if (Application.Current == null)
				return;
			if (System.Threading.Thread.CurrentThread.ManagedThreadId != Application.Current.Dispatcher.Thread.ManagedThreadId)
				Application.Current.Dispatcher.Invoke(method);
			else
				method();
		}
		#endregion

		#region Bitmap
		public static void OptimizeBitmap(DependencyObject image)
		{
			RenderOptions.SetCachingHint(image, CachingHint.Cache);
			// Nearest-neighbour scaling with a cached render keeps icon pixels sharp instead of
			// blurred when scaled.
			RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.NearestNeighbor);
		}
		#endregion

		#region IsNavigateKeyPressed

		public static bool IsNavigateKeyPressed()
		{
			// True when any frame text on the current call stack contains "NavigateBy".
			return Environment.StackTrace.Contains("NavigateBy");
		}
		#endregion

		#region IsDesignMode

		public static bool IsDesignMode(DependencyObject @object)
		{
			return DesignerProperties.GetIsInDesignMode(@object);
		}
		#endregion

		#region DoEvents

		public static void DoEvents()
		{
			try
			{
				// Invoking an empty delegate synchronously at Background priority returns only
				// after queued higher-priority work such as rendering and input is handled;
				// errors, including a missing Application, are logged, not thrown.
				Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));

			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}
		#endregion

		#region Copying

		public static void CopyFiles(String[] sourceFiles, String targetFolder)
		{
			CheckDeniedAccessToFolder(targetFolder);
			var filesList = new List<String>();
			// Only distinct, existing source paths are kept; each maps to targetFolder plus its
			// trimmed file name, and both arrays stay aligned by index for the batched copy.
			var existingFiles = sourceFiles.GroupBy(f => f).Where(g => File.Exists(g.Key)).Select(g => g.Key).ToArray();
			foreach (var fileName in existingFiles)
			{
				Path.GetDirectoryName(fileName);

				var file = Path.GetFileName(fileName);
				if (file != null)
				{
					var newFileName = Path.Combine(targetFolder, file.Trim());
					filesList.Add(newFileName);
				}
			}

			CopyFiles(existingFiles, filesList.ToArray());
		}

		/// <summary>
		/// throws an exception if Access it was denied to the directory, because when you try to copy files to a folder 
		/// like C:\WINDOWS or C:\Program Files and in case, that the program does not have sufficient rights, 
		/// [VirtualStore] is used and files are copied to the following directory: [%SystemDrive%]:\Benutzer\[User]\Lokale Einstellungen\..., 
		/// here all your files will be copied by the program, 
		/// if not, partial files are copied and if you look for them you cannot find in target directory - this is the reason of this method. 
		/// </summary>
		/// <param name="targetFolder">folder to check</param>
		public static void CheckDeniedAccessToFolder(String targetFolder)
		{
			var fileName = Guid.NewGuid().ToString() + ".tmp";
			var sampleFile = Path.Combine(targetFolder, fileName);
			var dirInfo = new DirectoryInfo(targetFolder);
			// Strips the drive root: "C:\Program Files\App" gives "Program Files\App" and a mirror
			// path of "%LocalAppData%\VirtualStore\Program Files\App".
			var dirInfoPath = dirInfo.FullName.Replace(dirInfo.Root.ToString(), "");

			var dirVSPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
							String.Format(@"\VirtualStore\{0}", dirInfoPath);

			// A refused write throws directly. If the GUID-named probe instead appears in the
			// VirtualStore mirror, the write was redirected, so the mirror copy is removed and
			// access is reported as denied.
			File.WriteAllText(sampleFile, "");

			var virtualSampleFile = Path.Combine(dirVSPath, fileName);
			if (Directory.Exists(dirVSPath) && File.Exists(virtualSampleFile))
			{
				File.Delete(virtualSampleFile);
				throw new Exception(String.Format("Access is denied to the directory '{0}'", targetFolder));
			}

			if (File.Exists(sampleFile))
				File.Delete(sampleFile);
		}
		#endregion


		public static String SelectFolder(Localizator.Object description, String initPath = "")
		{
			return SelectFolder(Localizator.Localizate(description), initPath);
		}
		/// <summary>
		/// Returns an empty string when cancelled.
		/// </summary>
		public static String SelectFolder(String description, String initPath = "")
		{
			String selectedDirectory = String.Empty;
			using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				dialog.Description = description;
				if (!String.IsNullOrEmpty(initPath))
					dialog.SelectedPath = initPath;
				
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					selectedDirectory = dialog.SelectedPath;
				}
			}

			return selectedDirectory;
		}
		public static String SelectFile(String description, String filter, String initialDirectory = "")
		{
			String fileName = String.Empty;
			using (var dialog = new System.Windows.Forms.OpenFileDialog())
			{
				dialog.Title = description;
				dialog.Filter = filter;
				dialog.AddExtension = true;
				if (!String.IsNullOrEmpty(initialDirectory))
					dialog.InitialDirectory = initialDirectory;

				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					fileName = dialog.FileName;
			}

			return fileName;
		}

		/// <summary>
		/// A missing folder throws with the localized message and path on separate lines; otherwise
		/// the path goes to Process.Start for the shell to open.
		/// </summary>
		public static void BrowseFolder(string folder, Localizator.Object doesNotExistMessage)
		{
			if (!Directory.Exists(folder))
				throw new Exception(String.Format("{0}:\r\n{1}", Localizator.Localizate(doesNotExistMessage), folder));
			Process.Start(folder);
		}

		/// <summary>
		/// Runs "cmd /C copy /B /Y" elevated through the "runas" verb, which needs UseShellExecute,
		/// and waits for cmd to exit. A refused elevation prompt makes Process.Start throw, which
		/// is logged and returns false.
		/// </summary>
		public static Boolean CopyFileAsAdmin(String sourceFile, String targetFolder)
		{
			Boolean res = true;

			var fileName = Path.Combine(targetFolder, Path.GetFileName(sourceFile));
			// A double quote would end the quoted cmd argument and a percent sign could be
			// expanded by cmd, so such paths return false before anything runs.
			var unsafeCommandChars = new[] { '"', '%' };
			if (sourceFile.IndexOfAny(unsafeCommandChars) >= 0 || fileName.IndexOfAny(unsafeCommandChars) >= 0)
				return false;

			var info = new ProcessStartInfo();
			info.UseShellExecute = true;
			info.CreateNoWindow = true;
			info.WindowStyle = ProcessWindowStyle.Hidden;

			info.FileName = "cmd";
			info.Arguments = String.Format("/C copy /B /Y \"{0}\" \"{1}\"", sourceFile, fileName);
			info.Verb = "runas";

			try
			{
				using (var process = Process.Start(info))
				{
					if (process != null)
						process.WaitForExit();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				res = false;
			}

			return res;
		}

		/// <summary>
		/// Lists are joined with null characters; FOF_MULTIDESTFILES pairs each source with the
		/// target at the same index. A non-zero result returns false.
		/// </summary>
		static Boolean CopyFiles(String[] sourceFiles, String[] targetFiles)
		{
			bool res = true;

			var fileOp = new InteropSHFileOperation();
			fileOp.pFrom = String.Join("\0", sourceFiles);
			fileOp.pTo = String.Join("\0", targetFiles);
			fileOp.wFunc = InteropSHFileOperation.FO_Func.FO_COPY;
			fileOp.fFlags = new InteropSHFileOperation.FILEOP_FLAGS();
			fileOp.fFlags.FOF_MULTIDESTFILES = true;
			if (fileOp.Execute() != 0)
				res = false;

			return res;
		}
	}
}
