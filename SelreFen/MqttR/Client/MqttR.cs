using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using SelreFen.MqttR.Client.Serialization;
using System.Threading;
using SYLAVIO.Core;
namespace SelreFen.MqttR.Client
{
	/// <summary>
	/// MqttR. Manipulate of Publish,Subscribe Row Mqtt message and Remote-Procedure Call(RPC). 
	/// </summary>
	public class MqttR:IDisposable
	{

		#region Private Fields
		/// <summary>
		/// Null until Connect runs; Disconnect, Publish, Subscribe, Unsubscribe and Dispose
		/// dereference it without a check, so Connect must be called first.
		/// </summary>
		MqttClient mqttClient = null;
		ISerializer serializer = new ProtobufSerializer();
		/// <summary>
		/// Milliseconds TryInvoke waits for a matching reply before it gives up and returns false.
		/// </summary>
		int timeoutOnRequesting = 1000;
		string _clientId = string.Empty;

        private string _deviceType = string.Empty;
		MqttBrokerOptions mqttBrokerOptions= new MqttBrokerOptions();
		/// <summary>
		/// Milliseconds slept between failed reconnect attempts.
		/// </summary>
		int autoReconnectPeriod = 5000;
		bool autoReconnect = true;
		#endregion

		#region Public Methods
		public MqttR(MqttBrokerOptions brokerOptions,string clientID)
			: this(brokerOptions,string.Empty, clientID) { }
        public MqttR(MqttBrokerOptions brokerOptions, string devType,string clientID)
		{
			mqttBrokerOptions = brokerOptions;
            DeviceType = devType;
			ClientId = clientID;
		}
		/// <summary>
		/// Runs on the client's event thread. With AutoReconnect on it blocks here, retrying every
		/// AutoReconnectPeriod until the broker accepts, and only then raises
		/// MqttRReConnectedEvent.
		/// </summary>
		private void MqttClient_ConnectionClosed(object sender, EventArgs e)
		{
			if (MqttRConnectionClosedEvent != null) MqttRConnectionClosedEvent(sender, e);
			if (AutoReconnect)
			{
				// Each Connect builds a new MqttClient and re-subscribes, so the retry loop never
				// reuses the closed client. A Connect that throws (no broker yet) counts as a failed
				// attempt; turning AutoReconnect off ends the loop.
				while (!TryReconnect())
				{
					if (!AutoReconnect) return;
					System.Threading.Thread.Sleep(AutoReconnectPeriod);
				}
				if (MqttRReConnectedEvent != null) MqttRReConnectedEvent(sender);
			}
		}
		private bool TryReconnect()
		{
			try
			{
				return Connect() == MqttMsgConnack.CONN_ACCEPTED;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// 连接至MQTT
		/// </summary>
		public byte Connect()
		{
			// Returns the broker's CONNACK code. Only MqttMsgConnack.CONN_ACCEPTED means the link
			// is up.
			try
			{
				MqttClient = null;
				// A fresh client is made on every call, so both handlers and the reply
				// subscription are attached again each time.
				MqttClient = new MqttClient(mqttBrokerOptions.HostName, mqttBrokerOptions.Port, false, null, null, mqttBrokerOptions.MqttSslProtocols);
				MqttClient.ConnectionClosed += MqttClient_ConnectionClosed;
				MqttClient.MqttMsgPublishReceived += Receiver;
				// The reply topic is scoped to this device type and client id. For example,
				// DeviceType "X" and ClientId "7" give "@@/X/7/#". Receiver routes the "@@" root
				// to RPCReceivedEvent.
				string replyTopic = String.Format("@@/{0}/{1}/#", _deviceType, ClientId);

				// The fourth argument passes true to the library's Connect for every session.
				byte returnCode = MqttClient.Connect(ClientId, mqttBrokerOptions.Username, mqttBrokerOptions.Password, true, mqttBrokerOptions.Will.QosLevel, mqttBrokerOptions.Will.Flag, mqttBrokerOptions.Will.Topic, mqttBrokerOptions.Will.Message, mqttBrokerOptions.CleanSession, mqttBrokerOptions.KeepAlivePeriod);

				// Subscribe is issued once the broker has accepted the link, using QoS 0.
				if (returnCode == MqttMsgConnack.CONN_ACCEPTED)
					MqttClient.Subscribe(new string[] { replyTopic }, new byte[] { MqttMsgBase.QOS_LEVEL_AT_MOST_ONCE });
				return returnCode;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		public void Disconnect()
		{
			MqttClient.Disconnect();
		}
		/// <summary>
		/// Returns false on any failure: not connected, timeout, error status, or a deserialize
		/// error. The value then stays default(T). Exceptions are never passed to the caller.
		/// </summary>
		public bool TryInvoke<T>(string target, string hubName, string functionName, object[] arguments, out T value)
		{
			value = default(T);
            if (!IsConnected) return false;
			// A fresh id per call lets the reply handler ignore answers meant for other concurrent
			// calls.
			string requestUID = vGuid.New();
			string topicToPublish = "@/" + target;
            //预统一程序发送端消息配置
            List<object> args;
            //配置接收方参数
            bool exceptionOnMessageHandling = false;
            TopicParser topicReceived = null; T reply = default(T);
            OnRPCReceivedHandler replyHandler = null;
            using (var replyArrived = new AutoResetEvent(false))
            {
                try
                {
                    // Replies come in as [requestUID, T]. OK stores the value and signals.
                    // NoContent is ignored, so the wait runs on to timeout. Any other status sets
                    // the error flag. A reply that does not parse as [string, T] (e.g. one to
                    // another call) is ignored.
                    replyHandler = (s, e) =>
                    {
                        Type[] types = new Type[] { typeof(string), typeof(T) };
                        try
                        {
                            //反序列化
                            var msgPackage = Serializer.Deserialize(e.Message, types);
                            topicReceived = new TopicParser(e.Topic);
                            if (msgPackage[0].ToString() == requestUID)
                            {
                                try
                                {
                                    if (topicReceived.Status == StatusCode.OK)
                                    {
                                        reply = (T)msgPackage[1];
                                        replyArrived.Set();
                                        return;
                                    }
                                    if (topicReceived.Status == StatusCode.NoContent) return;
                                    exceptionOnMessageHandling = true;

                                }
                                catch { exceptionOnMessageHandling = true; replyArrived.Set(); }
                            }
                        }
                        catch { }
                    };
                    // The handler is attached before publishing so a fast reply is not missed. The
                    // finally block always detaches it.
                    RPCReceivedEvent += replyHandler;
                    //并联到回调方法
                    if (arguments == null) arguments = new object[] { };

                    //消息列表
                    args = new List<object>() { _deviceType,ClientId, requestUID, hubName, functionName };
                    args.AddRange(arguments);
                    //发布
                    // QoS 0 is used, so a lost request is only noticed through the timeout.
                    MqttClient.Publish(topicToPublish, Serializer.Serialize(args.ToArray()), MqttMsgBase.QOS_LEVEL_AT_MOST_ONCE, false);
                    //当等待超时,值将保持初始默认值.
                    if (replyArrived.WaitOne(TimeoutOnRequesting, false))
                    {
                        if (!exceptionOnMessageHandling)
                        {
                            value = reply;
                            return true;
                        }
                        // Both throws are caught just below and turn into a false return.
                        throw new Exception("Throw Exception when handling message(Deserialized or Server-exception).");
                    }
                    throw new Exception(string.Format("Requesting timeout: {0} Milliseconds.", TimeoutOnRequesting));
                }
                catch (Exception)
                {
                    return false;
                }
                finally { RPCReceivedEvent -= replyHandler; }
            }
		}
		#endregion

		#region Public EventHandler
		/// <summary>
		/// 远过程调用Handler
		/// </summary>
		public event OnRPCReceivedHandler RPCReceivedEvent = null;
		/// <summary>
		/// Publish、Subscribe事件Handler
		/// </summary>
		public event MqttRReceivedHandler MqttRReceivedEvent = null;
		/// <summary>
		/// MQTT失去Borker连接事件Handler
		/// </summary>
		public event MqttRConnectionClosedHandler MqttRConnectionClosedEvent = null;
		/// <summary>
		/// MQTT重新连接至Broker后事件Handler
		/// </summary>
		public event MqttRReConnectedHandler MqttRReConnectedEvent = null;
		#endregion

		private void Receiver(object sender, MqttMsgPublishEventArgs e)
		{
			try
			{
				TopicParser topic = new TopicParser(e.Topic);
				// "@@" topics go to the RPC handlers only when at least one is attached. Otherwise
				// they fall through to the plain message event.
				if (topic.Root == "@@" && RPCReceivedEvent != null)
				{
					RPCReceivedEvent(sender, e); return;
				}
				//普通Mqtt协议调用
				if (MqttRReceivedEvent != null) MqttRReceivedEvent(sender, e);
			}
			catch { ;}
		}



		#region IDisposable Members
		/// <summary>
		/// The subscriber events are cleared before detaching so no callbacks fire during teardown.
		/// RPCReceivedEvent is left as it is.
		/// </summary>
		public void Dispose()
		{
			MqttRConnectionClosedEvent = null;
			MqttRReceivedEvent = null;
			MqttRReConnectedEvent = null;
			MqttClient.ConnectionClosed -= MqttClient_ConnectionClosed;
			MqttClient.MqttMsgPublishReceived -= Receiver;
			if (mqttClient.IsConnected)
			{
				mqttClient.Disconnect();
			}
			mqttClient = null;

		}
		#endregion

        #region publish & subscribe
        /// <summary>
        /// Publish Common Mqtt Message.
        /// </summary>
        /// <param name="topic">The topic.</param>
        /// <param name="message">The message data.</param>
        public void Publish(string topic, byte[] message)
        {
            MqttClient.Publish(topic, message);
        }
        /// <summary>
        /// Publish Common Mqtt Message.
        /// </summary>
        /// <param name="topic">The topic.</param>
        /// <param name="message">The message data.</param>
        /// <param name="qosLevel">The agreement-level of qos.</param>
        /// <param name="retain">True or false.</param>
        public void Publish(string topic, byte[] message,byte qosLevel,bool retain)
        {
            MqttClient.Publish(topic, message, qosLevel, retain);
        }
        /// <summary>
        /// Subscribe Common Mqtt Message.
        /// </summary>
        public void Subscribe(string[] topic,byte[] qosLevel)
        {
            MqttClient.Subscribe(topic, qosLevel);
        }
        /// <summary>
        /// Unsubscribe Common Mqtt Message.
        /// </summary>
        public void Unsubscribe(string[] topic)
        {
            MqttClient.Unsubscribe(topic);
        }
		#endregion

		#region Invoking
		
		public T Invoke<T>(string target, string hubName, string functionName,params object[] arguments)
		{
			T value = default(T);
            // The success flag is dropped, so a failed call cannot be told apart from a real
            // default(T) answer.
            this.TryInvoke(target, hubName, functionName, arguments, out value);
            return value;
		}

		public bool TryInvoke(string target, string hubName, string functionName, params object[] arguments)
		{
			object value;
			return TryInvoke<object>(target,hubName, functionName, arguments, out value);
		}
        #endregion

        #region Invoking Event Handler
        /// <summary>
        /// 远程方法调用事件.
        /// </summary>
        public delegate void OnRPCReceivedHandler(object sender, MqttMsgPublishEventArgs e);
        /// <summary>
        /// 普通Mqtt消息事件
        /// </summary>
        public delegate void MqttRReceivedHandler(object sender, MqttMsgPublishEventArgs e);
        /// <summary>
        /// MQTT失去Broker网络的连接后事件.
        /// </summary>
        public delegate void MqttRConnectionClosedHandler(object sender, EventArgs e);
        /// <summary>
        /// MQTT连接至Broker并成功后时间.
        /// </summary>
        public delegate void MqttRReConnectedHandler(object sender);
        #endregion

        #region 属性

        public string DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }
		public string ClientId
		{
			get { return _clientId; }
			private set { _clientId = value; }
		}
		/// <summary>
		/// 系列化代理器
		/// </summary>
		public ISerializer Serializer
		{
			get { return serializer; }
			set { serializer = value; }
		}
		/// <summary>
		/// 内部MqttClient
		/// </summary>
		public MqttClient MqttClient
		{
            get { return mqttClient; }
            private set { mqttClient = value; }
		}
		/// <summary>
		/// Invoke方法的超时时间.
		/// </summary>
		public int TimeoutOnRequesting
		{
            get { return timeoutOnRequesting; }
			set { timeoutOnRequesting = value; }
		}
		/// <summary>
		/// 自动重连间隔,毫秒为单位.
		/// </summary>
		public int AutoReconnectPeriod
		{
			get { return autoReconnectPeriod; }
			set { autoReconnectPeriod = value; }
		}
		/// <summary>
		/// 掉线后自动重连
		/// </summary>
		public bool AutoReconnect
		{
			get { return autoReconnect; }
			set { autoReconnect = value; }
		}
		/// <summary>
		/// 当前是否已连接
		/// </summary>
		public bool IsConnected
		{
			// This is false before the first Connect and after Dispose.
			get { return mqttClient != null && mqttClient.IsConnected; }
		}

		#endregion


	}

}
