/*
 * Writes and removes the registry entries that hook the downloader into Internet Explorer: a
 * toolbar and Tools-menu entry and an elevation-policy entry under HKLM, plus two context-menu
 * entries under HKCU. Register and UnRegister run the same four steps in the same order. Each step
 * has its own empty catch, so a failure in one, such as no write access to HKLM, is never reported
 * and does not stop the rest. Every path written comes from the install directory, which is read
 * from HKLM and cached in installDir.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace TORMENEX.VideoDownloader.IE
{
    public static class ExtensionManager
    {
        private const string addinGuid = "{B9FAFFF9-5C72-40A8-B832-A33FB44D21A8}";

        public const string INSTALLDIR_KEY_NAME = "Software\\{0}TORMENEX\\Video Downloader Xtra";

        private const string LOCAL_MACHINE_EXTENSIONS_KEY_NAME = "SOFTWARE\\{0}Microsoft\\Internet Explorer\\Extensions";

        private const string LOCAL_MACHINE_ELEVATION_POLICY_KEY_NAME = "SOFTWARE\\{0}Microsoft\\Internet Explorer\\Low Rights\\ElevationPolicy";

        private const string CONTEXT_MENU_KEY_NAME = "Software\\Microsoft\\Internet Explorer\\MenuExt";

        private const string DEFAULT_CONTEXT_MENU_ITEM_TEXT = "Download video from this page with Video Downloader Xtra";

        private const string LINK_CONTEXT_MENU_ITEM_TEXT = "Download video from this link with Video Downloader Xtra";

        private const string APP_NAME = "Video Downloader Xtra";

        private const string VideoDownloader_IE_DLL = "TORMENEX.VideoDownloader.IE.dll";

        private const string VideoDownloader_EXE_FILE_NAME = "TORMENEX.VideoDownloader.Launcher.exe";

        /// <summary>
        /// An empty value means the install directory has not been read yet, so
        /// GetInstallDirFromRegistry keeps retrying the registry until it gets a non-empty value.
        /// </summary>
        private static string installDir = string.Empty;

        public static string GetVideoDownloaderPath()
        {
            return GetInstallDirFromRegistry();
        }

        /// <summary>
        /// Example: InstallDir C:\App gives C:\App\TORMENEX.VideoDownloader.Launcher.exe. If the
        /// directory could not be read, Path.Combine returns only the bare file name.
        /// </summary>
        public static string GetVideoDownloaderExe()
        {
            return Path.Combine(GetVideoDownloaderPath(), VideoDownloader_EXE_FILE_NAME);
        }

        /// <summary>
        /// Each step returns early when its key already exists, so calling Register again does not
        /// refresh values such as a changed install path.
        /// </summary>
        public static void Register()
        {
            AddOrRemoveToolbarButton(true);
            AddOrRemoveDefaultContextMenu(true);
            AddOrRemoveLinkContextMenu(true);
            AddOrRemoveElevatePolicy(true);
        }

        public static void UnRegister()
        {
            AddOrRemoveToolbarButton(false);
            AddOrRemoveDefaultContextMenu(false);
            AddOrRemoveLinkContextMenu(false);
            AddOrRemoveElevatePolicy(false);
        }

        /// <summary>
        /// Returns true when the add-in GUID subkey exists, false when that subkey or the
        /// Extensions key itself is missing, and null when reading throws.
        /// </summary>
        public static bool? IsRegistered()
        {
            bool? result = null;
            try
            {
                // Opened read-only, so a user without write access to HKLM can read the state.
                using (var registryKey = Registry.LocalMachine.OpenSubKey(PreprocessLocalMachineKey(LOCAL_MACHINE_EXTENSIONS_KEY_NAME)))
                {
                    var subKey = registryKey?.OpenSubKey(addinGuid);
                    if (subKey != null)
                    {
                        result = true;
                        subKey.Dispose();
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Fills the {0} slot in a key name. Example: on a 64-bit OS,
        /// SOFTWARE\{0}Microsoft\Internet Explorer\Extensions becomes
        /// SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\Extensions; on a 32-bit OS the slot
        /// becomes empty.
        /// </summary>
        public static string PreprocessLocalMachineKey(string localMachineKey)
        {
            return string.Format(localMachineKey, Environment.Is64BitOperatingSystem ? "Wow6432Node\\" : "");
        }

        /// <summary>
        /// Returns the cached value when there is one; otherwise it reads InstallDir. A missing key
        /// or value makes the next line throw, and the catch swallows it, so an empty string comes
        /// back and the next call tries again.
        /// </summary>
        public static string GetInstallDirFromRegistry()
        {
            if (!string.IsNullOrEmpty(installDir))
            {
                return installDir;
            }
            try
            {
                using (var installKey = Registry.LocalMachine.OpenSubKey(PreprocessLocalMachineKey(INSTALLDIR_KEY_NAME), false))
                {
                    installDir = installKey.GetValue("InstallDir").ToString();
                }
            }
            catch { }
            return installDir;
        }

        /// <summary>
        /// Adds or removes the add-in GUID subkey under the ElevationPolicy key, recording the
        /// launcher executable's name and directory. Adding leaves an existing subkey untouched.
        /// </summary>
        private static void AddOrRemoveElevatePolicy(bool isAdding)
        {
            try
            {
                using (var registryKey = Registry.LocalMachine.CreateSubKey(PreprocessLocalMachineKey(LOCAL_MACHINE_ELEVATION_POLICY_KEY_NAME)))
                {
                    if (isAdding)
                    {
                        using (var subKey = registryKey.OpenSubKey(addinGuid))
                        {
                            if (subKey != null)
                            {
                                return;
                            }
                        }
                        using (var subKey = registryKey.CreateSubKey(addinGuid))
                        {
                            subKey.SetValue("AppName", VideoDownloader_EXE_FILE_NAME);
                            subKey.SetValue("AppPath", GetVideoDownloaderPath());
                            // Passing an int makes SetValue write a DWORD.
                            subKey.SetValue("Policy", 3);
                        }
                        return;
                    }
                    using (var subKey = registryKey.OpenSubKey(addinGuid))
                    {
                        if (subKey != null)
                        {
                            registryKey.DeleteSubKey(addinGuid, false);
                        }
                    }
                }
            }
            catch { }
        }

        private static void AddOrRemoveDefaultContextMenu(bool isAdding)
        {
            try
            {
                // CreateSubKey opens the key or creates it, so the removal path can also create an
                // empty MenuExt key.
                using (var registryKey = Registry.CurrentUser.CreateSubKey(CONTEXT_MENU_KEY_NAME))
                {
                    if (isAdding)
                    {
                        using (var subKey = registryKey.OpenSubKey(DEFAULT_CONTEXT_MENU_ITEM_TEXT))
                        {
                            if (subKey != null)
                            {
                                return;
                            }
                        }
                        using (var subKey = registryKey.CreateSubKey(DEFAULT_CONTEXT_MENU_ITEM_TEXT))
                        {
                            subKey.SetValue("", GetVideoDownloaderHtmlResource("555"));
                            // The two menu entries differ only in text, resource and Contexts
                            // value: 1 here, 32 for the link entry.
                            subKey.SetValue("Contexts", 1);
                        }
                        return;
                    }
                    if (registryKey != null)
                    {
                        using (var subKey = registryKey.OpenSubKey(DEFAULT_CONTEXT_MENU_ITEM_TEXT))
                        {
                            if (subKey != null)
                            {
                                // This overload throws when the subkey is missing, and the
                                // OpenSubKey check above prevents that.
                                registryKey.DeleteSubKey(DEFAULT_CONTEXT_MENU_ITEM_TEXT);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Follows the same pattern as AddOrRemoveDefaultContextMenu, for the link entry that uses
        /// resource 702.
        /// </summary>
        private static void AddOrRemoveLinkContextMenu(bool isAdding)
        {
            try
            {
                using (var registryKey = Registry.CurrentUser.CreateSubKey(CONTEXT_MENU_KEY_NAME))
                {
                    if (isAdding)
                    {
                        using (var subKey = registryKey.OpenSubKey(LINK_CONTEXT_MENU_ITEM_TEXT))
                        {
                            if (subKey != null)
                            {
                                return;
                            }
                        }
                        using (var subKey = registryKey.CreateSubKey(LINK_CONTEXT_MENU_ITEM_TEXT))
                        {
                            subKey.SetValue("", GetVideoDownloaderHtmlResource("702"));
                            subKey.SetValue("Contexts", 32);
                        }
                        return;
                    }
                    if (registryKey != null)
                    {
                        using (var subKey = registryKey.OpenSubKey(LINK_CONTEXT_MENU_ITEM_TEXT))
                        {
                            if (subKey != null)
                            {
                                registryKey.DeleteSubKey(LINK_CONTEXT_MENU_ITEM_TEXT);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates or deletes the subkey whose presence IsRegistered reports. The button and menu
        /// text reuse the page context-menu text, both icons point to one DLL resource, and Script
        /// uses the same HTML resource as the page menu entry.
        /// </summary>
        private static void AddOrRemoveToolbarButton(bool isAdding)
        {
            try
            {
                using (var registryKey = Registry.LocalMachine.CreateSubKey(PreprocessLocalMachineKey(LOCAL_MACHINE_EXTENSIONS_KEY_NAME)))
                {
                    if (isAdding)
                    {
                        using (var subKey = registryKey.OpenSubKey(addinGuid))
                        {
                            if (subKey != null)
                            {
                                return;
                            }
                        }
                        using (var subKey = registryKey.CreateSubKey(addinGuid))
                        {
                            subKey.SetValue("CLSID", "{1FBA04EE-3024-11d2-8F1F-0000F87ABD16}");
                            subKey.SetValue("", APP_NAME);
                            subKey.SetValue("ButtonText", DEFAULT_CONTEXT_MENU_ITEM_TEXT);
                            subKey.SetValue("Icon", GetVideoDownloaderImageResource("123"));
                            subKey.SetValue("HotIcon", GetVideoDownloaderImageResource("123"));
                            subKey.SetValue("Default Visible", "Yes");
                            subKey.SetValue("MenuCustomize", "Tools");
                            subKey.SetValue("MenuText", DEFAULT_CONTEXT_MENU_ITEM_TEXT);
                            subKey.SetValue("MenuStatusBar", DEFAULT_CONTEXT_MENU_ITEM_TEXT);
                            subKey.SetValue("Script", GetVideoDownloaderHtmlResource("555"));
                        }
                        return;
                    }
                    using (var subKey = registryKey.OpenSubKey(addinGuid))
                    {
                        if (subKey != null)
                        {
                            registryKey.DeleteSubKey(addinGuid, false);
                        }
                    }
                }
            }
            catch { }
        }

        private static string GetVideoDownloaderImageResource(string resourceName)
        {
            // "C:\dir\TORMENEX.VideoDownloader.IE.dll,123" is the resulting form.
            return string.Format("{0},{1}", GetVideoDownloaderDll(), resourceName);
        }

        private static string GetVideoDownloaderHtmlResource(string resourceName)
        {
            return string.Format("res://{0}/{1}", GetVideoDownloaderDll(), resourceName);
        }

        /// <summary>
        /// Uses the cached install directory, so when it was never read, every resource string
        /// holds only the bare DLL file name.
        /// </summary>
        private static string GetVideoDownloaderDll()
        {
            return Path.Combine(GetVideoDownloaderPath(), VideoDownloader_IE_DLL);
        }
    }
}
