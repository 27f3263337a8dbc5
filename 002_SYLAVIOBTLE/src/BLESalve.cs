using System;
using System.IO.Ports;
using System.Threading;
using SelreFen.IO.Log;

namespace SYLAVIO.BTLE
{
    /// <summary>
    /// The serial port of the BLE module. Mono never raises SerialPort.DataReceived, so a reader thread
    /// watches the port and raises OnSerialDataReceivedEvent whenever bytes wait to be read.
    /// </summary>
    public class BLESalve
    {
        private Thread reader;

        public BLESalve(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            Client = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
        }

        /// <summary>
        /// Bytes arrived; read them with Available and Read.
        /// </summary>
        public event SerialDataReceivedHanlder OnSerialDataReceivedEvent;

        /// <summary>
        /// The port, for writing.
        /// </summary>
        public SerialPort Client { get; private set; }

        /// <summary>
        /// The number of received bytes waiting to be read.
        /// </summary>
        public int Available
        {
            get { return Client.BytesToRead; }
        }

        /// <summary>
        /// Opens the port and starts the reader thread; false when the port cannot be opened.
        /// </summary>
        public bool StartListen()
        {
            try
            {
                if (!Client.IsOpen)
                    Client.Open();
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(typeof(BLESalve), string.Format("Open {0} failed: {1}", Client.PortName, ex.Message));
                return false;
            }
            if (reader == null)
            {
                reader = new Thread(Listen) { IsBackground = true, Name = "BLESalve" };
                reader.Start();
            }
            return true;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return Client.Read(buffer, offset, count);
        }

        public void DiscardInputBuffer()
        {
            Client.DiscardInBuffer();
        }

        public void DiscardOutputBuffer()
        {
            Client.DiscardOutBuffer();
        }

        private void Listen()
        {
            while (true)
            {
                try
                {
                    if (Client.IsOpen && Client.BytesToRead > 0 && OnSerialDataReceivedEvent != null)
                        OnSerialDataReceivedEvent();
                    else
                        Thread.Sleep(10);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteInfo(typeof(BLESalve), "Read failed: " + ex.Message);
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
