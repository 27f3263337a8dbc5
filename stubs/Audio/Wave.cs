// Stand-in for playing a wave file on the device's sound output (there is no sound output here): the file is looked
// up as the sound driver would and each play is written to the console.
using System;
using System.IO;

namespace SelreFen.Media.Audios
{
    /// <summary>
    /// A sound from a wave file.
    /// </summary>
    public class Wave : IAudio
    {
        private readonly string fileName;

        public Wave(string fileName)
        {
            this.fileName = fileName;
        }

        public void PlaySound()
        {
            string path = fileName.Replace('\\', Path.DirectorySeparatorChar);
            Console.WriteLine(File.Exists(path) ? "Wave: play {0}" : "Wave: {0} not found", path);
        }
    }
}
