/*
 * Holds the About window's product name, version, licence text and two commands as plain get/set
 * properties, with the licence text filled from a value computed once for the whole type.
 */
using System;
using TORMENEX.GUI.Abstract;
using System.Windows.Input;
using TORMENEX.GUI.Commands;
using TORMENEX.Common.LicenseUtils;

namespace TORMENEX.VideoDownloader.ViewModels
{
    public class AboutViewModel : ViewModel
    {
        /// <summary>
        /// Evaluated once when the type is first used: user info when a valid licence is found,
        /// otherwise whatever CheckEvaluationLock returns, so every instance starts with the same
        /// text.
        /// </summary>
        private static String licenseText = License.IsValidLicenseAvailable() ? License.GetUserInfo() : License.CheckEvaluationLock();
        private string _ProductName;
        private string _Version;
        private string _LicenseText;
        private ICommand _LoadLicenseCommand;
        private ICommand _PurchaseLicenseCommand;

        public String ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }

        public String Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        public String LicenseText
        {
            get { return _LicenseText; }
            set { _LicenseText = value; }
        }

        public ICommand LoadLicenseCommand
        {
            get { return _LoadLicenseCommand; }
            set { _LoadLicenseCommand = value; }
        }

        public ICommand PurchaseLicenseCommand
        {
            get { return _PurchaseLicenseCommand; }
            set { _PurchaseLicenseCommand = value; }
        }

        /// <summary>
        /// The licence text is the one evaluated for the type; the creator assigns the rest.
        /// </summary>
        public AboutViewModel()
        { 
            // Taking the cached static means a licence loaded later is not reflected here unless
            // LicenseText is set again.
            _LicenseText = licenseText;
        
        }
    }
}
