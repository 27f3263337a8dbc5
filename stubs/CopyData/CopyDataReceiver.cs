// Stand-in for Windows' cross-process WM_COPYDATA, the receiving side (see CopyDataSender): it listens on a loopback
// TCP port, publishes the address under the window's text, and hands each request to the window procedure on the
// window's thread as WM_COPYDATA, with lParam pointing to a COPYDATASTRUCT whose data is freed after the message.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SelreFen.OS
{
    /// <summary>
    /// Receives the WM_COPYDATA messages that other processes send to a window.
    /// </summary>
    public class CopyDataReceiver : IDisposable
    {
        private readonly Control window;
        private readonly WndProcDelegate wndProc;
        private readonly TcpListener listener;
        private readonly string addressFile;
        private readonly string address;

        public CopyDataReceiver(Control window, string windowText, WndProcDelegate wndProc)
        {
            this.window = window;
            this.wndProc = wndProc;
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            IPEndPoint endPoint = (IPEndPoint)listener.LocalEndpoint;
            address = string.Format("{0}:{1}", endPoint.Address, endPoint.Port);
            addressFile = CopyDataSender.GetAddressFile(windowText);
            File.WriteAllText(addressFile, address);

            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return; // stopped
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                using (client)
                {
                    try
                    {
                        NetworkStream stream = client.GetStream();
                        BinaryReader reader = new BinaryReader(stream);
                        IntPtr dwData = new IntPtr(reader.ReadInt64());
                        byte[] data = reader.ReadBytes(reader.ReadInt32());
                        IntPtr result = (IntPtr)window.Invoke(new Func<IntPtr>(delegate { return Deliver(dwData, data); }));
                        new BinaryWriter(stream).Write(result.ToInt64());
                    }
                    catch (IOException)
                    {
                        // the sender broke off: nothing to answer
                    }
                }
            }
        }

        private IntPtr Deliver(IntPtr dwData, byte[] data)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();
            cds.dwData = dwData;
            cds.cbData = data.Length;
            cds.lpData = Marshal.AllocHGlobal(Math.Max(data.Length, 1));
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
            try
            {
                Marshal.Copy(data, 0, cds.lpData, data.Length);
                Marshal.StructureToPtr(cds, lParam, false);
                return wndProc(window.Handle, WM.WM_COPYDATA, IntPtr.Zero, lParam);
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
                Marshal.FreeHGlobal(cds.lpData);
            }
        }

        /// <summary>
        /// Stops receiving; the address file is removed unless another window with the same text has taken it over.
        /// </summary>
        public void Dispose()
        {
            listener.Stop();
            if (File.Exists(addressFile) && File.ReadAllText(addressFile) == address)
                File.Delete(addressFile);
        }
    }
}
