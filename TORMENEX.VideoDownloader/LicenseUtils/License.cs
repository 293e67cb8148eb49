using System;
using System.IO;
using System.Linq;
using System.Text;
using Protection;

namespace TORMENEX.Common.LicenseUtils
{
    /// <summary>
    /// The program's licence: the .license file that GUIUtils.LoadLicense installs in the
    /// program's folder, valid only when the protection code accepts its data.
    /// </summary>
    public static class License
    {
        public const string UnlicensedText = "Unlicensed copy";

        public static bool IsValidLicenseAvailable()
        {
            byte[] data = ReadLicense();
            return data != null && ProtectionData.IsValid(data);
        }

        /// <summary>
        /// The licensee, as the valid licence's data holds it.
        /// </summary>
        public static string GetUserInfo()
        {
            return Encoding.UTF8.GetString(ProtectionData.Decode(ReadLicense()));
        }

        /// <summary>
        /// What a copy without a valid licence says of itself.
        /// </summary>
        public static string CheckEvaluationLock()
        {
            return UnlicensedText;
        }

        private static byte[] ReadLicense()
        {
            string file = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.license").FirstOrDefault();
            return file == null ? null : File.ReadAllBytes(file);
        }
    }
}
