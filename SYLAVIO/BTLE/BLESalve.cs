using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using SelreFen.IO.Log;

namespace SYLAVIO.BTLE
{
    /// <summary>
    /// The serial port of the BLE module (COM2 on the device), opened as the device file the BLEPort setting
    /// names (default /tmp/ttyBLE), read at each opening. Mono's SerialPort neither opens a pseudo-terminal
    /// (it sets modem lines a pty lacks) nor raises DataReceived, so a reader thread reads the port into a
    /// buffer and raises OnSerialDataReceivedEvent whenever bytes arrive. The line settings are those of the
    /// device.
    /// </summary>
    public class BLESalve
    {
        private readonly string portName;

        private readonly List<byte> received = new List<byte>();

        private FileStream port;

        public BLESalve(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            this.portName = portName;
        }

        /// <summary>
        /// Bytes arrived; read them with Available and Read.
        /// </summary>
        public event SerialDataReceivedHandler OnSerialDataReceivedEvent;

        /// <summary>
        /// The port, for writing.
        /// </summary>
        public BLESalve Client
        {
            get { return this; }
        }

        /// <summary>
        /// The number of received bytes waiting to be read.
        /// </summary>
        public int Available
        {
            get { lock (received) return received.Count; }
        }

        /// <summary>
        /// Opens the port and starts the reader thread; false when the port cannot be opened.
        /// </summary>
        public bool StartListen()
        {
            if (port != null)
                return true;
            string device = ConfigurationManager.AppSettings["BLEPort"] ?? "/tmp/ttyBLE";
            try
            {
                port = new FileStream(device, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(typeof(BLESalve), string.Format("Open {0} ({1}) failed: {2}", portName, device, ex.Message));
                return false;
            }
            new Thread(Listen) { IsBackground = true, Name = "BLESalve" }.Start();
            return true;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                count = Math.Min(count, received.Count);
                received.CopyTo(0, buffer, offset, count);
                received.RemoveRange(0, count);
                return count;
            }
        }

        public void Write(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            Write(bytes, 0, bytes.Length);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            port.Write(buffer, offset, count);
            port.Flush();
        }

        public void DiscardInputBuffer()
        {
            lock (received)
                received.Clear();
        }

        /// <summary>
        /// Nothing waits to be sent: every write goes out at once.
        /// </summary>
        public void DiscardOutputBuffer()
        {
        }

        private void Listen()
        {
            byte[] buffer = new byte[4096];
            while (true)
            {
                try
                {
                    int count = port.Read(buffer, 0, buffer.Length);
                    if (count > 0)
                    {
                        lock (received)
                            received.AddRange(new ArraySegment<byte>(buffer, 0, count));
                        if (OnSerialDataReceivedEvent != null)
                            OnSerialDataReceivedEvent();
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
                catch (IOException ex)
                {
                    LogHelper.WriteInfo(typeof(BLESalve), "Read failed: " + ex.Message);
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
