using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Ninject;
using Shop;
using TORMENEX.Common.LicenseUtils;
using TORMENEX.VideoDownloader;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Commands.MainWindow;
using TORMENEX.VideoDownloader.ViewModels;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// About and the licence, as the program's kernel gives them: the protection code refuses
    /// every licence here, so the program shows itself unlicensed.
    /// </summary>
    [Collection("ProcessingProvider")]
    public class AboutTests
    {
        [Fact]
        public void WithOrWithoutALicenseFileTheProgramIsUnlicensed()
        {
            var about = Connector.Connect(new BusinessLogic()).Get<AboutViewModel>();
            Assert.False(License.IsValidLicenseAvailable());
            Assert.Equal(License.UnlicensedText, about.LicenseText);

            // The licence file goes into the test's base directory. It is deleted in finally, so
            // later tests start without it whether or not the assertion fails.
            string licenseFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "user.license");
            File.WriteAllText(licenseFile, "licensee");
            try
            {
                Assert.False(License.IsValidLicenseAvailable());
            }
            finally
            {
                File.Delete(licenseFile);
            }
        }

        [Fact]
        public void ThePurchasePageSaysUnpaid()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using (var shop = StandInShop.Start(port))
            {
                // The variable named by ShopSettingName holds the shop's base URL only for this
                // download. It is cleared in finally so other tests in the process do not see it.
                Environment.SetEnvironmentVariable(PurchaseLicenseCommand.ShopSettingName, shop.BaseUrl);
                try
                {
                    Assert.Contains("unpaid", new WebClient().DownloadString(PurchaseLicenseCommand.ShopPage));
                }
                finally
                {
                    Environment.SetEnvironmentVariable(PurchaseLicenseCommand.ShopSettingName, null);
                }
            }
        }
    }
}
