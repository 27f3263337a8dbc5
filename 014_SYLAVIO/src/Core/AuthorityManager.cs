using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using SYLAVIO.Core.Settings;

namespace SYLAVIO.Core
{
    /// <summary>
    /// The passwords that guard the calibration data: the manufacturer's and the user's data password
    /// (kept as its MD5). The host profile keeps them; App.config gives them until it does.
    /// </summary>
    public static class AuthorityManager
    {
        public static string FacturerAdminPassword
        {
            get { return DRADETOHost.Get("FacturerAdminPassword") ?? ConfigurationManager.AppSettings["FacturerAdminPassword"] ?? string.Empty; }
        }

        /// <summary>
        /// The MD5 (hex) of the user's data password.
        /// </summary>
        public static string DataPassword
        {
            get { return DRADETOHost.Get("DataPassword") ?? ConfigurationManager.AppSettings["DataPassword"] ?? string.Empty; }
            set { DRADETOHost.Set("DataPassword", value); }
        }

        public static string GetPasswordMD5(string password)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
