// Stand-in for the device's restart: the calling program ends first, then the programs that the
// StartUp folder's links name (each *.lnk holds a program's path, absolute or in the program's folder)
// are started again, SYLAVIO.exe when there is none.
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Stubs.MainBoard
{
    public static class Boot
    {
        /// <summary>
        /// Starts the programs once the calling process has ended; a managed program runs with mono.
        /// </summary>
        public static void Restart(string programFolder)
        {
            string startUp = Path.Combine(programFolder, "StartUp");
            string[] programs = Directory.Exists(startUp) ? Directory.GetFiles(startUp, "*.lnk").Select(l => File.ReadAllText(l).Trim()).ToArray() : new string[0];
            string starts = string.Concat((programs.Length == 0 ? new[] { "SYLAVIO.exe" } : programs).Select(program =>
            {
                string path = Path.GetFullPath(Path.Combine(programFolder, program));
                return string.Format("(cd '{0}' && {1}'{2}' &); ", Path.GetDirectoryName(path), IsManaged(path) ? "mono " : "", path);
            }));
            string script = string.Format("while kill -0 {0} 2>/dev/null; do sleep 0.1; done; {1}", Process.GetCurrentProcess().Id, starts);
            Process.Start(new ProcessStartInfo("sh", "-c \"" + script + "\"") { UseShellExecute = false });
        }

        private static bool IsManaged(string path)
        {
            if (!File.Exists(path))
                return false;
            using (FileStream file = File.OpenRead(path))
                return file.ReadByte() == 'M' && file.ReadByte() == 'Z';
        }
    }
}
