#region Using
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using SelreFen.IO.Log;
using SelreFen.MqttR.Client;
using SelreFen.Protocols.SCPI;
using SYLAVIO.Core.Settings;
using uPLibrary.Networking.M2Mqtt.Messages;
#endregion

namespace SYLAVIO.CloudClient.LinkToServer
{
    /// <summary>
    /// The cloud link: connects MqttR to the broker of LinkProfile with the device's serial number
    /// as client id, runs the SCPI lines the server sends on the device's IO topic through the
    /// listener and publishes the answers on the device's reply topic (LinkClient), publishes
    /// LiveData on the live-data topic every LinkProfile.Interval, and keeps the device's DeviceInfo
    /// on its LW topic while it is online (the broker clears it, as the device's will, when the link
    /// is lost). MqttR reconnects by itself.
    /// A message on the IO topic is the two elements [MessageType, body] (ProtobufSerializer): body
    /// is a CommandResponse whose Message is the SCPI line (SCPI), a RelationChangeModel (Relation)
    /// or a QRCodeAddDeviceResponseModel (QRCode). A message on the interval topic is the new
    /// interval in milliseconds as text.
    /// </summary>
    public class ClientWrapper
    {
        private static readonly object creating = new object();
        private static ClientWrapper entity;

        private readonly object sync = new object();
        private MqttR mqttR;
        private LinkClient linkClient;
        private Timer liveDataTimer;
        private DevState state = DevState.DisConnect;
        private string deviceId;
        private string deviceType;

        public static ClientWrapper Entity
        {
            get
            {
                lock (creating)
                {
                    if (entity == null)
                        entity = new ClientWrapper();
                    return entity;
                }
            }
        }

        /// <summary>
        /// Starts the link when LinkProfile.Enabled (the program calls it once at its start).
        /// </summary>
        public static void Start()
        {
            if (LinkProfile.Enabled)
                Entity.Connect();
        }

        #region Events

        public event OnClientStateChangedEventHandler OnClientStateChanged;
        public event UpdateIntervalChangedHandler OnUpdateIntervalChanged;
        public event OnDevRelationRefreshHandle OnDevRelationRefresh;
        public event OnQRcodeRequestInfoChangedEventHandler OnQRcodeRequestInfoChanged;
        public event LinkedToServerChangedHandler OnLinkedToServerChanged;

        #endregion

        #region Properties

        public DevState State
        {
            get { lock (sync) return state; }
        }

        /// <summary>
        /// The last relation change the server sent; null before.
        /// </summary>
        public RelationChangeModel Relation { get; private set; }

        /// <summary>
        /// The last answer to a QR-code add-device request; null before.
        /// </summary>
        public QRCodeAddDeviceResponseModel QRCodeRequestInfo { get; private set; }

        /// <summary>
        /// The broker link (for remote calls); null before Connect.
        /// </summary>
        public MqttR MqttR
        {
            get { lock (sync) return mqttR; }
        }

        #endregion

        /// <summary>
        /// Connects in the background, trying again every MqttR.AutoReconnectPeriod until the
        /// broker accepts.
        /// </summary>
        public void Connect()
        {
            MqttR client;
            lock (sync)
            {
                if (mqttR != null) return;
                deviceId = DRADETOHost.SerialNumber;
                deviceType = LinkProfile.DeviceType;
                MqttBrokerOptions options = new MqttBrokerOptions();
                options.HostName = LinkProfile.BrokerHost;
                options.Port = LinkProfile.BrokerPort;
                options.Username = LinkProfile.Username;
                options.Password = LinkProfile.Password;
                options.KeepAlivePeriod = 10;
                options.Will.Flag = true;
                options.Will.Topic = string.Format(DevTopics.PUBTopic_LW, deviceType, deviceId);
                options.Will.Message = string.Empty;
                client = mqttR = new MqttR(options, deviceType, deviceId);
                linkClient = new LinkClient(mqttR);
                linkClient.topic = string.Format(DevTopics.PUBTopic_IO, deviceType, deviceId);
                mqttR.MqttRReceivedEvent += Received;
                mqttR.MqttRConnectionClosedEvent += delegate(object s, EventArgs e) { SetState(DevState.Connecting); };
                mqttR.MqttRReConnectedEvent += delegate(object s) { Linked(client); };
                liveDataTimer = new Timer(PublishLiveData, null, LinkProfile.Interval, LinkProfile.Interval);
            }
            SetState(DevState.Connecting);
            new Thread(delegate()
            {
                while (MqttR == client)
                {
                    try
                    {
                        if (client.Connect() == MqttMsgConnack.CONN_ACCEPTED)
                        {
                            Linked(client);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log("Connect failed: " + ex.Message);
                    }
                    Thread.Sleep(client.AutoReconnectPeriod);
                }
            }) { IsBackground = true, Name = "Cloud link" }.Start();
        }

        /// <summary>
        /// Ends the link.
        /// </summary>
        public void Disconnect()
        {
            MqttR client;
            lock (sync)
            {
                client = mqttR;
                mqttR = null;
                if (liveDataTimer != null) liveDataTimer.Dispose();
                liveDataTimer = null;
            }
            if (client == null) return;
            client.AutoReconnect = false;
            if (client.IsConnected)
            {
                // Leaves no device info behind, as the will would.
                client.Publish(string.Format(DevTopics.PUBTopic_LW, deviceType, deviceId), new byte[0], MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE, true);
                client.Disconnect();
            }
            SetState(DevState.DisConnect);
        }

        /// <summary>
        /// After each accepted connect: the server's topics, the device info, the state.
        /// </summary>
        private void Linked(MqttR client)
        {
            try
            {
                client.Subscribe(new string[] { string.Format(DevTopics.SUBTopic_IO, deviceId), DevTopics.SUBTopic_ESLW, string.Format(DevTopics.SUBTopic_Interval, deviceId) },
                    new byte[] { MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE, MqttMsgBase.QOS_LEVEL_AT_MOST_ONCE, MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE });
                DeviceInfo info = new DeviceInfo();
                info.InitialData();
                client.Publish(string.Format(DevTopics.PUBTopic_LW, deviceType, deviceId), client.Serializer.Serialize(info), MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE, true);
                SetState(DevState.ConnectedAndOnline);
                if (OnLinkedToServerChanged != null) OnLinkedToServerChanged();
            }
            catch (Exception ex)
            {
                Log("Link failed: " + ex.Message);
            }
        }

        private void Received(object sender, MqttMsgPublishEventArgs e)
        {
            try
            {
                MqttR client = MqttR;
                if (e.Topic == DevTopics.SUBTopic_ESLW)
                {
                    // The server's will: it has gone away.
                    SetState(DevState.ConnectedNotOnline);
                    return;
                }
                SetState(DevState.ConnectedAndOnline);
                if (e.Topic == string.Format(DevTopics.SUBTopic_Interval, deviceId))
                {
                    int interval = int.Parse(Encoding.UTF8.GetString(e.Message).Trim(), CultureInfo.InvariantCulture);
                    if (interval <= 0) return;
                    LinkProfile.Interval = interval;
                    lock (sync)
                        if (liveDataTimer != null) liveDataTimer.Change(interval, interval);
                    if (OnUpdateIntervalChanged != null) OnUpdateIntervalChanged(interval);
                    return;
                }
                if (client == null || e.Topic != string.Format(DevTopics.SUBTopic_IO, deviceId)) return;
                object[] message = client.Serializer.Deserialize(e.Message, new Type[] { typeof(MessageType), typeof(object) });
                MessageType type = message[0] == null ? MessageType.SCPI : (MessageType)message[0];
                byte[] body = (byte[])message[1] ?? new byte[0];
                switch (type)
                {
                    case MessageType.SCPI:
                        CommandResponse command = client.Serializer.Deserialize<CommandResponse>(body);
                        string lines = command.Message == null ? string.Empty : Encoding.UTF8.GetString(command.Message);
                        foreach (string line in lines.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                            SCPICommandRegister.ScpiListener.Entity.Execute(line, linkClient);
                        break;
                    case MessageType.Relation:
                        Relation = client.Serializer.Deserialize<RelationChangeModel>(body);
                        if (OnDevRelationRefresh != null) OnDevRelationRefresh();
                        break;
                    case MessageType.QRCode:
                        QRCodeRequestInfo = client.Serializer.Deserialize<QRCodeAddDeviceResponseModel>(body);
                        if (OnQRcodeRequestInfoChanged != null) OnQRcodeRequestInfoChanged();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log(string.Format("Message on {0} not handled: {1}", e.Topic, ex.Message));
            }
        }

        private void PublishLiveData(object o)
        {
            MqttR client = MqttR;
            if (client == null || !client.IsConnected) return;
            try
            {
                LiveData liveData = new LiveData();
                liveData.InitialData();
                client.Publish(string.Format(DevTopics.PUBTopic_LD, deviceType, deviceId), client.Serializer.Serialize(liveData));
            }
            catch (Exception ex)
            {
                Log("Live data not published: " + ex.Message);
            }
        }

        private void SetState(DevState value)
        {
            lock (sync)
            {
                if (state == value) return;
                state = value;
            }
            Log("State: " + value);
            if (OnClientStateChanged != null) OnClientStateChanged(value);
        }

        private static void Log(string text)
        {
            if (LinkProfile.LogEnable)
                LogHelper.WriteInfo(typeof(ClientWrapper), text);
        }
    }
}
