namespace App.Updater
{
    /// <summary>
    /// The names of the updater's files.
    /// </summary>
    public static class FilePathHelper
    {
        public const string UpdateLog = "Update.log";

        public const string UpdateOptions = "UpdateOptions.txt";

        /// <summary>
        /// The folder whose *.lnk files name the programs started at boot.
        /// </summary>
        public const string StartUp = "StartUp";
    }
}
