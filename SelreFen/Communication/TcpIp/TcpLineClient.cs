using System.IO;
using System.Net.Sockets;
using System.Text;
using SelreFen.Comm.Core;

namespace SelreFen.Communication.TcpIp
{
    /// <summary>
    /// One connection of the <see cref="TcpServer"/>: a text answer goes back as a line.
    /// </summary>
    public class TcpLineClient : IClient
    {
        private readonly NetworkStream stream;

        public TcpLineClient(NetworkStream stream)
        {
            this.stream = stream;
        }

        public void Send(string message)
        {
            Send(Encoding.UTF8.GetBytes(message + "\n"));
        }

        public void Send(byte[] data)
        {
            try
            {
                stream.Write(data, 0, data.Length);
            }
            catch (IOException)
            {
            }
        }
    }
}
