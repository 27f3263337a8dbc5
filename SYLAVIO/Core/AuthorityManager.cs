using System.Security.Cryptography;
using System.Text;
using SYLAVIO.Core.Settings;

namespace SYLAVIO.Core
{
    /// <summary>
    /// The passwords of the instrument: the manufacturer's (compared as it is typed) and the user's
    /// data password (kept as its MD5). Both are kept in the host profile; until one is changed the
    /// defaults below hold.
    /// </summary>
    public static class AuthorityManager
    {
        private const string DefaultFacturerAdminPassword = "Manufactor";
        private const string DefaultDataPassword = "000000";

        /// <summary>
        /// The manufacturer's password.
        /// </summary>
        public static string FacturerAdminPassword
        {
            get { return DRADETOHost.Get("FacturerAdminPassword") ?? DefaultFacturerAdminPassword; }
            set { DRADETOHost.Set("FacturerAdminPassword", value); }
        }

        /// <summary>
        /// The MD5 (hex) of the user's password, which guards the user's calibration data, tasks and
        /// sensor library.
        /// </summary>
        public static string DataPassword
        {
            get { return DRADETOHost.Get("DataPassword") ?? GetPasswordMD5(DefaultDataPassword); }
            set { DRADETOHost.Set("DataPassword", value); }
        }

        /// <summary>
        /// The MD5 of the password's UTF-8 bytes as 32 hex digits.
        /// </summary>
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
