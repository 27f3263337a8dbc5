// Stand-in for the boot loaders of the controller and electrical boards: a board takes a firmware file
// and then reports its version, taken from the file's name ("Controller_1.2.0.bin" gives 1.2.0) and kept
// as Firmware= in the board's section of devices.ini beside the program.
using System.IO;
using SelreFen.IO.Profile;

namespace Stubs.Devices
{
    public static class BootLoader
    {
        public static bool Download(string board, string firmwareFile, string programFolder)
        {
            if (!File.Exists(firmwareFile) || new FileInfo(firmwareFile).Length == 0)
                return false;
            string name = Path.GetFileNameWithoutExtension(firmwareFile);
            return new iProfile(Path.Combine(programFolder, "devices.ini")).SetValue(board, "Firmware", name.Substring(name.IndexOf('_') + 1));
        }
    }
}
