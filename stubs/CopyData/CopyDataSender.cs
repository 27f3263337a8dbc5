// Stand-in for Windows' cross-process WM_COPYDATA (FindWindow by window text, then SendMessage with a COPYDATASTRUCT),
// which Mono on X11 does not have. The receiving window (CopyDataReceiver) listens on a loopback TCP port and writes
// its address into the file "<temp folder>/<window text>.wm_copydata"; the sender reads that file, sends
// dwData (8 bytes), the length of the data (4 bytes) and the data, and gets back the window procedure's result
// (8 bytes) once the window has handled the message.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace SelreFen.OS
{
    /// <summary>
    /// Sends WM_COPYDATA to the window of another process, found by its text.
    /// </summary>
    public class CopyDataSender
    {
        /// <summary>
        /// Sends the data and waits until the window has handled it. Throws FileNotFoundException when no such window
        /// has been opened, and SocketException when it is gone.
        /// </summary>
        /// <returns>The result of the window procedure.</returns>
        public static IntPtr Send(string windowText, IntPtr dwData, byte[] data)
        {
            string[] address = File.ReadAllText(GetAddressFile(windowText)).Split(':');
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Parse(address[0]), int.Parse(address[1]));
                NetworkStream stream = client.GetStream();
                BinaryWriter writer = new BinaryWriter(stream);
                writer.Write(dwData.ToInt64());
                writer.Write(data.Length);
                writer.Write(data);
                writer.Flush();
                return new IntPtr(new BinaryReader(stream).ReadInt64());
            }
        }

        /// <summary>
        /// The file in which the window with that text keeps its address.
        /// </summary>
        public static string GetAddressFile(string windowText)
        {
            return Path.Combine(Path.GetTempPath(), windowText + ".wm_copydata");
        }
    }
}
