// Stand-in for the M2Mqtt library (uPLibrary.Networking.M2Mqtt), which no package registry serves:
// a small MQTT 3.1.1 client over plain TCP with the members the cloud link calls. It connects to a
// real broker (Debian's mosquitto), subscribes, unsubscribes and publishes at QoS 0, 1 and 2, keeps
// the link alive with PINGREQ and raises ConnectionClosed when the broker goes away. Received messages
// and ConnectionClosed are raised on a thread of their own, in order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    public class MqttClient
    {
        private readonly string brokerHostName;
        private readonly int brokerPort;
        private readonly object writeLock = new object();
        private readonly Dictionary<ushort, ManualResetEvent> pendingAcks = new Dictionary<ushort, ManualResetEvent>();
        private readonly BlockingCollection<Action> events = new BlockingCollection<Action>();
        private TcpClient tcpClient;
        private NetworkStream stream;
        private volatile bool isConnected;
        private ushort keepAlivePeriod;
        private ushort lastMessageId;
        private DateTime lastSent;
        private DateTime lastReceived;
        private DateTime lastPing;

        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);
        public delegate void ConnectionClosedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// A message arrived on a subscribed topic.
        /// </summary>
        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;

        /// <summary>
        /// The link to the broker was lost (not raised by Disconnect).
        /// </summary>
        public event ConnectionClosedEventHandler ConnectionClosed;

        /// <summary>
        /// This stub ignores the secure flag, the certificates and the SSL protocol, and always
        /// connects over plain TCP, unlike M2Mqtt, which uses TLS when secure is true.
        /// </summary>
        public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert, X509Certificate clientCert, MqttSslProtocols sslProtocol)
        {
            this.brokerHostName = brokerHostName;
            this.brokerPort = brokerPort;
        }

        public bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>
        /// Opens the link and sends CONNECT; the broker's CONNACK return code. Throws when the broker
        /// cannot be reached.
        /// </summary>
        public byte Connect(string clientId, string username, string password, bool willRetain, byte willQosLevel, bool willFlag, string willTopic, string willMessage, bool cleanSession, ushort keepAlivePeriod)
        {
            tcpClient = new TcpClient();
            // An unreachable broker throws the socket's own exception here, unlike M2Mqtt, which
            // wraps it in an MqttConnectionException.
            tcpClient.Connect(brokerHostName, brokerPort);
            stream = tcpClient.GetStream();
            this.keepAlivePeriod = keepAlivePeriod;

            MemoryStream body = new MemoryStream();
            WriteString(body, "MQTT");
            body.WriteByte(4);
            int flags = (cleanSession ? 0x02 : 0) | (string.IsNullOrEmpty(username) ? 0 : 0x80) | (string.IsNullOrEmpty(password) ? 0 : 0x40);
            if (willFlag)
                flags |= 0x04 | (willQosLevel << 3) | (willRetain ? 0x20 : 0);
            body.WriteByte((byte)flags);
            body.WriteByte((byte)(keepAlivePeriod >> 8));
            body.WriteByte((byte)keepAlivePeriod);
            WriteString(body, clientId);
            if (willFlag)
            {
                WriteString(body, willTopic);
                WriteString(body, willMessage ?? string.Empty);
            }
            if (!string.IsNullOrEmpty(username)) WriteString(body, username);
            if (!string.IsNullOrEmpty(password)) WriteString(body, password);
            Send(0x10, body.ToArray());

            byte header;
            byte[] connack;
            tcpClient.ReceiveTimeout = 10000;
            if (!ReadPacket(out header, out connack) || header != 0x20 || connack.Length < 2)
            {
                tcpClient.Close();
                throw new IOException("The broker sent no CONNACK.");
            }
            tcpClient.ReceiveTimeout = 0;
            if (connack[1] != MqttMsgConnack.CONN_ACCEPTED)
            {
                tcpClient.Close();
                return connack[1];
            }

            lastReceived = DateTime.Now;
            isConnected = true;
            new Thread(ReceiveThread) { IsBackground = true, Name = "MqttClient receive" }.Start();
            new Thread(DispatchThread) { IsBackground = true, Name = "MqttClient events" }.Start();
            if (keepAlivePeriod > 0)
                new Thread(KeepAliveThread) { IsBackground = true, Name = "MqttClient keep-alive" }.Start();
            return connack[1];
        }

        /// <summary>
        /// Sends DISCONNECT and closes the link.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                Send(0xE0, new byte[0]);
            }
            catch (IOException)
            {
            }
            Close(false);
        }

        /// <summary>
        /// This stub blocks until SUBACK arrives, for up to 5 seconds, and throws IOException
        /// without it. M2Mqtt instead queues the request, returns its id at once and reports the
        /// acknowledgement through its MqttMsgSubscribed event.
        /// </summary>
        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            MemoryStream body = new MemoryStream();
            ushort id = NextMessageId(body);
            for (int i = 0; i < topics.Length; i++)
            {
                WriteString(body, topics[i]);
                body.WriteByte(qosLevels[i]);
            }
            SendAndWaitAck(0x82, id, body.ToArray());
            return id;
        }

        /// <summary>
        /// Likewise waits for UNSUBACK here, unlike M2Mqtt, which returns at once and raises
        /// MqttMsgUnsubscribed.
        /// </summary>
        public ushort Unsubscribe(string[] topics)
        {
            MemoryStream body = new MemoryStream();
            ushort id = NextMessageId(body);
            foreach (string topic in topics)
                WriteString(body, topic);
            SendAndWaitAck(0xA2, id, body.ToArray());
            return id;
        }

        public ushort Publish(string topic, byte[] message)
        {
            return Publish(topic, message, MqttMsgBase.QOS_LEVEL_AT_MOST_ONCE, false);
        }

        /// <summary>
        /// Here QoS 1 and 2 messages are sent once, with no wait for an acknowledgement, no retry
        /// and no MqttMsgPublished event. M2Mqtt resends unacknowledged messages and raises that
        /// event.
        /// </summary>
        public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            MemoryStream body = new MemoryStream();
            WriteString(body, topic);
            ushort id = qosLevel > 0 ? NextMessageId(body) : (ushort)0;
            body.Write(message, 0, message.Length);
            Send((byte)(0x30 | (qosLevel << 1) | (retain ? 1 : 0)), body.ToArray());
            return id;
        }

        #region The link

        private ushort NextMessageId(MemoryStream body)
        {
            ushort id;
            lock (pendingAcks)
            {
                lastMessageId = (ushort)(lastMessageId % ushort.MaxValue + 1);
                id = lastMessageId;
            }
            body.WriteByte((byte)(id >> 8));
            body.WriteByte((byte)id);
            return id;
        }

        private void SendAndWaitAck(byte header, ushort id, byte[] body)
        {
            using (ManualResetEvent ack = new ManualResetEvent(false))
            {
                lock (pendingAcks) pendingAcks[id] = ack;
                try
                {
                    Send(header, body);
                    if (!ack.WaitOne(5000))
                        throw new IOException("The broker did not acknowledge.");
                }
                finally
                {
                    lock (pendingAcks) pendingAcks.Remove(id);
                }
            }
        }

        private void Send(byte header, byte[] body)
        {
            MemoryStream packet = new MemoryStream();
            packet.WriteByte(header);
            int length = body.Length;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                packet.WriteByte(length > 0 ? (byte)(digit | 0x80) : digit);
            } while (length > 0);
            packet.Write(body, 0, body.Length);
            try
            {
                lock (writeLock)
                {
                    if (stream == null) throw new IOException("Not connected.");
                    stream.Write(packet.GetBuffer(), 0, (int)packet.Length);
                    lastSent = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                Close(true);
                throw ex as IOException ?? new IOException(ex.Message, ex);
            }
        }

        private bool ReadPacket(out byte header, out byte[] body)
        {
            header = 0;
            body = null;
            byte[] one = new byte[1];
            if (!ReadFully(one)) return false;
            header = one[0];
            int length = 0, multiplier = 1;
            do
            {
                if (!ReadFully(one)) return false;
                length += (one[0] & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((one[0] & 0x80) != 0);
            body = new byte[length];
            return ReadFully(body);
        }

        private bool ReadFully(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        private void ReceiveThread()
        {
            try
            {
                byte header;
                byte[] body;
                while (ReadPacket(out header, out body))
                {
                    lastReceived = DateTime.Now;
                    int type = header >> 4;
                    ushort id = body.Length >= 2 ? (ushort)(body[0] << 8 | body[1]) : (ushort)0;
                    if (type == 3)
                        Received(header, body);
                    else if (type == 5)
                        Send(0x62, new byte[] { body[0], body[1] });
                    else if (type == 6)
                        Send(0x70, new byte[] { body[0], body[1] });
                    else if (type == 9 || type == 11)
                    {
                        ManualResetEvent ack;
                        lock (pendingAcks)
                            if (pendingAcks.TryGetValue(id, out ack)) ack.Set();
                    }
                }
            }
            catch (Exception)
            {
            }
            Close(true);
        }

        private void Received(byte header, byte[] body)
        {
            byte qos = (byte)((header >> 1) & 0x03);
            int topicLength = body[0] << 8 | body[1];
            string topic = Encoding.UTF8.GetString(body, 2, topicLength);
            int offset = 2 + topicLength;
            if (qos > 0)
            {
                Send(qos == 1 ? (byte)0x40 : (byte)0x50, new byte[] { body[offset], body[offset + 1] });
                offset += 2;
            }
            byte[] message = new byte[body.Length - offset];
            Array.Copy(body, offset, message, 0, message.Length);
            MqttMsgPublishEventArgs e = new MqttMsgPublishEventArgs(topic, message, (header & 0x08) != 0, qos, (header & 0x01) != 0);
            // An incoming QoS 2 message is raised here as soon as PUBREC is sent, unlike M2Mqtt,
            // which raises it only after the broker's PUBREL arrives.
            Raise(() => { if (MqttMsgPublishReceived != null) MqttMsgPublishReceived(this, e); });
        }

        private void KeepAliveThread()
        {
            while (isConnected)
            {
                Thread.Sleep(500);
                try
                {
                    // The broker must hear from the client within the period, and a broker that
                    // answers no ping within half of it again is gone.
                    DateTime now = DateTime.Now;
                    double quiet = (now - lastReceived).TotalSeconds;
                    if (quiet > keepAlivePeriod * 1.5)
                        Close(true);
                    else if (isConnected && ((now - lastSent).TotalSeconds >= keepAlivePeriod
                        || (quiet >= keepAlivePeriod / 2.0 && (now - lastPing).TotalSeconds >= keepAlivePeriod / 2.0)))
                    {
                        lastPing = now;
                        Send(0xC0, new byte[0]);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private void Raise(Action action)
        {
            try
            {
                events.Add(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void DispatchThread()
        {
            foreach (Action action in events.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Closes the socket once; a lost link raises ConnectionClosed after the messages before it.
        /// </summary>
        private void Close(bool lost)
        {
            lock (writeLock)
            {
                if (stream == null) return;
                stream = null;
                isConnected = false;
                tcpClient.Close();
            }
            if (lost)
                Raise(() => { if (ConnectionClosed != null) ConnectionClosed(this, EventArgs.Empty); });
            events.CompleteAdding();
        }

        private static void WriteString(MemoryStream body, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            body.WriteByte((byte)(bytes.Length >> 8));
            body.WriteByte((byte)bytes.Length);
            body.Write(bytes, 0, bytes.Length);
        }

        #endregion
    }
}
