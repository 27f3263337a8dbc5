// Stand-in for the device's restart: the programs that the StartUp folder's links name (each *.lnk
// holds a program's path, absolute or in the program's folder) are started again, SYLAVIO.exe when
// there is none.
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Stubs.MainBoard
{
    public static class Boot
    {
        public static void Restart(string programFolder)
        {
            string startUp = Path.Combine(programFolder, "StartUp");
            string[] programs = Directory.Exists(startUp) ? Directory.GetFiles(startUp, "*.lnk").Select(l => File.ReadAllText(l).Trim()).ToArray() : new string[0];
            foreach (string program in programs.Length == 0 ? new[] { "SYLAVIO.exe" } : programs)
            {
                string path = Path.Combine(programFolder, program);
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(path) });
            }
        }
    }
}
