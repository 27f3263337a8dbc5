using System;
using ICSharpCode.SharpZipLib.Zip;

namespace SelreFen.IO.Zip
{
    /// <summary>
    /// Unpacks zip files.
    /// </summary>
    public class ZipHelper
    {
        /// <summary>
        /// Unpacks a zip file, encrypted with the password if one is given, into a folder; false when it fails.
        /// </summary>
        public bool Extract(string zipFile, string password, string directory)
        {
            try
            {
                FastZip zip = new FastZip();
                if (!string.IsNullOrEmpty(password))
                    zip.Password = password;
                zip.ExtractZip(zipFile, directory, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
