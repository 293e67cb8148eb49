namespace TORMENEX.VideoDownloader.Commands.MainWindow
{
    using System;
    using System.Diagnostics;
    using TORMENEX.VideoDownloader.Abstract;

    /// <summary>
    /// Opens the vendor's shop in the browser. Its address is held by the TORMENEX_SHOP_URL
    /// setting only; without it there is nothing to open.
    /// </summary>
    internal class PurchaseLicenseCommand : BaseCommand
    {
        public const string ShopSettingName = "TORMENEX_SHOP_URL";

        /// <summary>
        /// The shop's page, or null without the setting.
        /// </summary>
        public static string ShopPage
        {
            get
            {
                string shop = Environment.GetEnvironmentVariable(ShopSettingName);
                return string.IsNullOrEmpty(shop) ? null : shop;
            }
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            if (ShopPage != null)
                Process.Start(ShopPage);
        }
    }
}
