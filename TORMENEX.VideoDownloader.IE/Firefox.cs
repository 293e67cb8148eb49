/*
 * Publishes the Firefox add-in package by writing its .xpi path as a value named by the add-in
 * GUID under the Firefox Extensions key in HKLM, and removes it again. Register and UnRegister act
 * on both the native key and the key that PreprocessLocalMachineKey chooses. IsRegistered reads
 * only the latter.
 */
using Microsoft.Win32;
using System.IO;

namespace TORMENEX.VideoDownloader.IE
{
    public static class Firefox
    {
        private const string addinGuid = "{9869D288-F51F-4AC0-9E65-8865627D009F}";

        private const string LOCAL_MACHINE_EXTENSIONS_KEY_NAME = "SOFTWARE\\{0}Mozilla\\Firefox\\Extensions";

        public static void Register()
        {
            // On a 32-bit OS both calls resolve to the same key, so the value is written twice.
            RegisterOrUnregister(true, true);
            RegisterOrUnregister(true);
        }

        public static void UnRegister()
        {
            RegisterOrUnregister(false, true);
            RegisterOrUnregister(false);
        }

        public static bool? IsRegistered()
        {
            bool? result = null;
            try
            {
                // Opened read-only, so a user without write access to HKLM can read the state.
                using (var registryKey = Registry.LocalMachine.OpenSubKey(ExtensionManager.PreprocessLocalMachineKey(LOCAL_MACHINE_EXTENSIONS_KEY_NAME)))
                {
                    result = registryKey?.GetValue(addinGuid) != null;
                }
            }
            catch { }
            return result;
        }

        private static void RegisterOrUnregister(bool isAdding, bool shouldProcessKey = false)
        {
            try
            {
                // shouldProcessKey decides what fills the slot: the PreprocessLocalMachineKey
                // prefix, or an empty string for the native path.
                using (var registryKey = Registry.LocalMachine.CreateSubKey(shouldProcessKey ? ExtensionManager.PreprocessLocalMachineKey(LOCAL_MACHINE_EXTENSIONS_KEY_NAME) : string.Format(LOCAL_MACHINE_EXTENSIONS_KEY_NAME, "")))
                {
                    // Adding overwrites any existing value. Removing first checks that the value
                    // exists, because DeleteValue with one argument throws when it does not.
                    if (isAdding)
                    {
                        registryKey.SetValue(addinGuid, Path.Combine(ExtensionManager.GetInstallDirFromRegistry(), "TORMENEX.VideoDownloader.Firefox.xpi"));
                    }
                    else if (registryKey.GetValue(addinGuid) != null)
                    {
                        registryKey.DeleteValue(addinGuid);
                    }
                }
            }
            catch { }
        }
    }
}
