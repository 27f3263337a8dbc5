using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SelreFen.Comm.Core;

namespace SelreFen.Communication.TcpIp
{
    /// <summary>
    /// A TCP server that reads text lines: every connection is a client of its own, and each line it
    /// sends is handed on with that client.
    /// </summary>
    public class TcpServer
    {
        private readonly TcpListener listener;
        private readonly Action<string, IClient> lineReceived;

        public TcpServer(IPAddress address, int port, Action<string, IClient> lineReceived)
        {
            listener = new TcpListener(address, port);
            this.lineReceived = lineReceived;
        }

        /// <summary>
        /// The port the server listens on.
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Starts listening; connections are served on threads of their own.
        /// </summary>
        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "TcpServer" }.Start();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient connection;
                try
                {
                    connection = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                new Thread(() => Serve(connection)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient connection)
        {
            using (connection)
            {
                NetworkStream stream = connection.GetStream();
                TcpLineClient client = new TcpLineClient(stream);
                StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        lineReceived(line, client);
                    }
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
