using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using TORMENEX.VideoDownloader.IE;
using Xunit;

namespace TORMENEX.Tests
{
    public class IETests
    {
        static readonly string machineRegistry = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public IETests()
        {
            // Mono keeps HKEY_LOCAL_MACHINE where this points.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", machineRegistry);
        }

        [Fact]
        public void IEAndFirefoxIntegrationIsRegisteredAndUnregistered()
        {
            ExtensionManager.Register();
            Firefox.Register();
            Assert.True(ExtensionManager.IsRegistered());
            Assert.True(Firefox.IsRegistered());

            ExtensionManager.UnRegister();
            Firefox.UnRegister();
            Assert.False(ExtensionManager.IsRegistered());
            Assert.False(Firefox.IsRegistered());
        }

        [Fact]
        public void LinkFromTheBrowserReachesTheProgramThroughTheLauncher()
        {
            var installDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            foreach (var file in new[] { "TORMENEX.VideoDownloader.Launcher.exe", "TORMENEX.VideoDownloader.IE.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(installDir, file));
            // The program stands in as a script that writes down the arguments it gets.
            var program = Path.Combine(installDir, "TORMENEX.VideoDownloader.exe");
            File.WriteAllText(program, "#!/bin/sh\nfor a in \"$@\"; do echo \"$a\"; done > \"$0.args\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
            using (var key = Registry.LocalMachine.CreateSubKey(ExtensionManager.PreprocessLocalMachineKey(ExtensionManager.INSTALLDIR_KEY_NAME)))
                key.SetValue("InstallDir", installDir);

            new Launcher().SendCommand(0, "https://www.youtube.com/watch?v=a\"b c\\", 0);

            var args = program + ".args";
            for (int i = 0; i < 100 && !File.Exists(args); i++)
                Thread.Sleep(100);
            Thread.Sleep(200);
            Assert.Equal(new[] { "/url", "https://www.youtube.com/watch?v=a%22b c\\" }, File.ReadAllLines(args));
        }
    }
}
