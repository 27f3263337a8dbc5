namespace App.Updater
{
    /// <summary>
    /// One entry of the file-option table: what to do with a file or folder of the pack.
    /// </summary>
    public class FileOption
    {
        public FileOptionMode Mode { get; set; }

        public string Source { get; set; }

        public string Target { get; set; }
    }
}
