/*
 * Tests browser integration through the registry. Saving settings registers or unregisters the IE
 * and Firefox extensions, and loading settings reads their state back from the registry. The
 * second test copies the launcher and the extension library into a temporary install folder and
 * records it under the InstallDir registry value. It then checks that a link sent through Launcher
 * reaches the program as command-line arguments.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.IE;
using Xunit;

namespace TORMENEX.Tests
{
    [Collection("ProcessingProvider")]
    public class IETests
    {
        [Fact]
        public void BrowserIntegrationFollowsTheSavedSettingsAndIsReadBack()
        {
            var settings = new BusinessLogic().SettingsModule;
            settings.Load();
            // Both flags are turned on and saved. Registration is then read from ExtensionManager
            // and Firefox, not from the settings object.
            settings.Settings.EnableIEExtension = settings.Settings.EnableFirefoxExtension = true;
            settings.Save();
            Assert.True(ExtensionManager.IsRegistered());
            Assert.True(Firefox.IsRegistered());

            settings.Settings.EnableIEExtension = settings.Settings.EnableFirefoxExtension = false;
            settings.Save();
            Assert.False(ExtensionManager.IsRegistered());
            Assert.False(Firefox.IsRegistered());

            // The registry, not the stored settings, tells the settings screen what is on.
            ExtensionManager.Register();
            // Only the IE extension was registered directly, so loading gives IE on and Firefox
            // off. UnRegister then removes the registration made here.
            settings.Load();
            Assert.True(settings.Settings.EnableIEExtension);
            Assert.False(settings.Settings.EnableFirefoxExtension);
            ExtensionManager.UnRegister();
        }

        [Fact]
        public void LinkFromTheBrowserReachesTheProgramThroughTheLauncher()
        {
            var installDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            foreach (var file in new[] { "TORMENEX.VideoDownloader.Launcher.exe", "TORMENEX.VideoDownloader.IE.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(installDir, file));
            // The program stands in as a script that writes down the arguments it gets.
            var program = Path.Combine(installDir, "TORMENEX.VideoDownloader.exe");
            // Each argument goes on its own line of a file named after the script with .args
            // appended.
            File.WriteAllText(program, "#!/bin/sh\nfor a in \"$@\"; do echo \"$a\"; done > \"$0.args\"\n");
            // chmod marks the script executable; this and the /bin/sh line assume a Unix-like
            // system.
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
            using (var key = Registry.LocalMachine.CreateSubKey(ExtensionManager.PreprocessLocalMachineKey(ExtensionManager.INSTALLDIR_KEY_NAME)))
                key.SetValue("InstallDir", installDir);

            // The link holds a quote, a space and a trailing backslash. The expected arguments
            // show the quote arriving as %22 after /url, while the space and the backslash arrive
            // unchanged.
            new Launcher().SendCommand(0, "https://www.youtube.com/watch?v=a\"b c\\", 0);

            var args = program + ".args";
            // Polls up to 100 times at 100 ms, about ten seconds, for the file to appear. The
            // further 200 ms lets the script finish writing it.
            for (int i = 0; i < 100 && !File.Exists(args); i++)
                Thread.Sleep(100);
            Thread.Sleep(200);
            Assert.Equal(new[] { "/url", "https://www.youtube.com/watch?v=a%22b c\\" }, File.ReadAllLines(args));
        }
    }
}
