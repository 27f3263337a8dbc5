/*
 * Runs the module over the COM2 serial link in both directions. Incoming bytes pass from
 * OnSerialDataReceived to triggerTimer_Tick, which joins chunks into lines ending in 0x0A.
 * linePollTimer_Tick then takes one line per 50 ms and either runs a BLEMsgTable status handler or
 * hands the line to the MLDP, device-info and AT-reply paths. Outgoing text is written directly in
 * CMD mode; in MLDP mode it is queued for the SendMsgByBLE thread, which writes it in slices while
 * connected. After a connection, handshakeTimer sends "CODE?" each second until an "@" line
 * arrives. Initialize must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;

using SelreFen.Comm;
using SelreFen.Comm.Core;
using SelreFen.OS.Platform;
using SYLAVIO.Core;
using SelreFen.IO.Log;

namespace SYLAVIO.BTLE
{
    /// <summary>
    /// BTM-452模块基础操作类
    /// </summary>
    public partial class BLE : IClient
    {
        // [支持蓝牙下载升级程序需要]重定义了XmasCE.Comm.SerialPortClient类，涉及到SerialDataReceived事件的暴露，后续系统蓝牙下载升级程序默认使用该自定义类型，类名BLESlave 
        BLESalve bleSlave = new BLESalve("COM2", 115200, Parity.None, 8, StopBits.One);

        /// <summary>
        /// One-shot timer rearmed to 50 ms after each serial chunk, so triggerTimer_Tick runs once
        /// the port has been quiet for that long.
        /// </summary>
        private Timer triggerTimer;
        /// <summary>
        /// 与BB App连接之后的定时器
        /// </summary>
        private Timer handshakeTimer;
        /// <summary>
        /// 接收数据解析和发送数据的定时器
        /// </summary>
        private Timer linePollTimer;
        /// <summary>
        /// Created on the first live-data start; each tick queues a live-data request as if the app
        /// had sent it.
        /// </summary>
        private Timer sendLivedataTimer;
        //用于断连的次数，连续超过10次，kill连接
        int NFail_num = 0;
        //用于连接超时时，发送20次“CODE?”之后，断开连接
        int idx_KillConnection = 0;
        /// <summary>
        /// Counts Connected events since the last "@" handshake reply; ConnectEnd reboots the
        /// module once it exceeds 3.
        /// </summary>
        int idx_Reboot = 0;

        /// <summary>
        /// 发送查询设备连接的状态指令
        /// </summary>
        bool linePollStopped = true;
        //发送端事件等待
        EventWaitHandle _wh_dataReceive = new AutoResetEvent(false);
        //接收处理事件等待
        EventWaitHandle _wh_dataSend = new AutoResetEvent(false);

        //存放蓝牙接收的数据
        Queue<string> buffer_DataReceive = new Queue<string>();
        //存放蓝牙发送的数据
        Queue<byte[]> buffer_DataSend = new Queue<byte[]>();
        /// <summary>
        /// Static, so it is shared by every BLE instance; it guards buffer_DataReceive,
        /// queueBuffer_DataReceive and sbFormat.
        /// </summary>
        static readonly object _lock = new object();
        static readonly object _lock_SendToBLE = new object();

        //存放串口接收到的数据
        Queue<byte[]> buffer_SerialDataReceived = new Queue<byte[]>();

        //发送
        Thread SendToBLE = null;


        //存放串口返回的解析消息
        Dictionary<string, Action<string>> BLEMsgTable = new Dictionary<string, Action<string>>();
        //存放指令表
        Dictionary<string, Action<string>> InstructionTable = new Dictionary<string, Action<string>>();
        #region Agreement
        /// <summary>
        /// 开始上传实时数据
        /// </summary>
        static readonly string START_UPLOAD = "DATA:LIVe:ECHO?";

        /// <summary>
        /// 上传网络发来的请求
        /// </summary>
        static readonly string STOP_UPLOAD = "STOPLIVEDATA";

        /// <summary>
        /// 获取SCPI的实时数据
        /// </summary>
        static readonly string GET_LIVEDATA_FROM_SCPI = "DATA:LIVe:ECHO?";

        /// <summary>
        /// 对话请求
        /// </summary>
        static readonly string DIALOG = "CODE?";

        /// <summary>
        /// 上传实时数据的参数错误
        /// </summary>
        static readonly string PARAMETER_ERROR = "parameter error";
        #endregion

        /// <summary>
        /// Each value holds the whole received line, so "Name=" maps to the full "Name=..." text.
        /// </summary>
        private Dictionary<String, String> deviceInfo = new Dictionary<string, string>()
        {
            {"Name=", string.Empty},
            {"Connected=", string.Empty},
            {"BTA=", string.Empty}
        };
        /// <summary>
        /// Returns the dictionary itself, so callers see the later updates made by
        /// linePollTimer_Tick.
        /// </summary>
        public Dictionary<String, String> DeviceInfo
        {
            get
            {
                return deviceInfo;
            }
        }

        /// <summary>
        /// 蓝牙连接状态的变量
        /// </summary>
        private ConnectionStatus status = ConnectionStatus.DisConnected;
        public ConnectionStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
        /// <summary>
        /// 设备的传输模式
        /// </summary>
        private WorkMode mode = WorkMode.CMD;
        public WorkMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }
        /// <summary>
        /// Stored in BLESettingProfile; the private setter is used when the app's live-data start
        /// line carries an interval.
        /// </summary>
        public int TIME_INTERVAL_LIVEDATA
        {
            get
            {
                return BLESettingProfile.TimeIntervalLivedataMillisecond;
            }
            private set
            {
                BLESettingProfile.TimeIntervalLivedataMillisecond = value;
            }
        }
        /// <summary>
        /// Slice size in bytes that SendMsgByBLE uses when it writes a queued message.
        /// </summary>
        public int SINGLE_PACKET_LENGTH
        {
            get
            {
                return BLESettingProfile.PackSize;
            }
            private set
            {
                BLESettingProfile.PackSize = value;
            }
        }
        public int PackIntervalMillisecond
        {
            get
            {
                return BLESettingProfile.PackIntervalMillisecond ;
            }
        }
        /// <summary>
        /// 初始化模块参数
        /// </summary>
        public bool Initialize()
        {
            // Returns true once the pins and the port are ready, even if the version or
            // device-info queries fail; any exception is logged and gives false.
            try
            {
                //配置蓝牙模块模块为AT模式
                if (
                    //设置模式1
                    GPIO.SetIOMode(Core.Gpios.BLUETOOTH_COMM_CONFIG, GPIOMode.GPIOMode_Out_PushPull)
                    && GPIO.SetIOMode(Core.Gpios.BLUETOOTH_WAKE, GPIOMode.GPIOMode_Out_PushPull)
                    && bleSlave.StartListen())
                {
                    //Timer
                    triggerTimer = new Timer(triggerTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);
                    //Timer
                    linePollTimer = new Timer(linePollTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);
                    // Bound after the timers, which the handler and its tick use.
                    //绑定接收事件，通过监听SerialDataReceived事件得到数据
                    bleSlave.OnSerialDataReceivedEvent += new SerialDataReceivedHandler(OnSerialDataReceived);

                    Entity.OpenModuleOnly();
                    // These queries run before Start, so their replies are matched through
                    // DataReceive_CMD while BLEMsgTable is still the empty table from the field.
                    GetFwVersion(out fwVersion);
                    GetHwVersion(out hwVersion);

                    // Start fills the status-handler tables before the threads begin and before
                    // BLEConfig sends its settings.
                    Start();
                    MsgThreadStart();
                    SendToBLEThreadStart();
                    // One retry. If both attempts fail, deviceInformation stays the empty array
                    // that GetDeviceInfo set.
                    if (!GetDeviceInfo(out deviceInformation))
                    {
                        GetDeviceInfo(out deviceInformation);
                    }
                    // BLEConfig sleeps about 3.4 s in total between commands, so Initialize takes
                    // at least that long to return.
                    BLEConfig();
                    return true;
                }
                return false;
            }
            catch
            {
                LogHelper.WriteInfo(typeof(BLE), "BLE Initialize failed");
                return false;
            }
        }

        /// <summary>
        /// 传入字符串发送数据
        /// </summary>
        /// <param name="message"></param>
        public void Send(string message)
        {
            //判断当前是什么模式，根据不同模式执行不同的函数
            if (message != null && mode == WorkMode.CMD)
            {
                // Both port buffers are emptied before each command, so bytes not yet read are
                // lost.
                bleSlave.DiscardOutputBuffer();
                bleSlave.DiscardInputBuffer();
                // Commands end with CR LF here; in MLDP mode AddSendQueue appends the same
                // terminator.
                bleSlave.Client.Write(message + "\r\n");
                LogHelper.WriteInfo(typeof(BLE), String.Format("Send command: {0}", message));
            }

            else if (message != null && mode == WorkMode.MLDP)
            {
                AddSendQueue(message);
            }
        }

        /// <summary>
        /// 发送字节数组，没有使用场景，只是保留了当前的功能
        /// </summary>
        /// <param name="bytes"></param>
        public void Send(byte[] bytes)
        {
            try
            {
                // In MLDP mode the bytes are only logged, not sent; in any other mode they are
                // written raw, with no terminator.
                if (bytes != null && mode == WorkMode.MLDP)
                {
                    LogHelper.WriteInfo(typeof(BLE), "IClent.Send(byte[] bytes)");
                }
                else if (bytes != null)
                {
                    bleSlave.DiscardOutputBuffer();
                    bleSlave.DiscardInputBuffer();
                    bleSlave.Client.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteInfo(typeof(BLE), "BLE.Base.Send(byte[] bytes): " + e.Message);
            }
        }

        /// <summary>
        /// 将数据，放在发送队列当中
        /// </summary>
        /// <param name="message"></param>
        private void AddSendQueue(string message)
        {
            if (message != null)
            {
                lock (_lock_SendToBLE)
                    buffer_DataSend.Enqueue(Encoding.UTF8.GetBytes(message + "\r\n"));
                // Signalled after the enqueue, so SendMsgByBLE wakes to a non-empty queue.
                _wh_dataSend.Set();
                LogHelper.WriteInfo(typeof(BLE), String.Format("Add to the send queue: {0}", message));
            }
        }

        /// <summary>
        /// 蓝牙初始化配置
        /// </summary>
        public void BLEConfig()
        {

            //0. 3.3.2 设置发送功率
            SetTXPower(7);
            // Apart from SetTXPower, these commands go through Send and wait for no reply; the
            // sleeps alone space them out for the module.
            System.Threading.Thread.Sleep(100);

            //1.SetTransparentLimits数据分包最大字节数
            Send(BLESettingProfile.ST);
            System.Threading.Thread.Sleep(500);

            //1 设置运行模式
            Send(BLESettingProfile.SR);
            //2. 设置设备属性组
            Send(BLESettingProfile.SS);
            //3. 打开扩展机制
            Send(BLESettingProfile.SE);
            System.Threading.Thread.Sleep(100);

            //4. 设置配对密码
            Send(BLESettingProfile.PZ);
            Send(BLESettingProfile.PS);
            System.Threading.Thread.Sleep(500);

            //5. 设置连接参数
            Send(BLESettingProfile.PC_1);
            System.Threading.Thread.Sleep(100);

            Send(BLESettingProfile.PC_2);
            System.Threading.Thread.Sleep(100);

            Send(BLESettingProfile.PC_3);
            System.Threading.Thread.Sleep(100);

            Send(BLESettingProfile.PC_4);
            System.Threading.Thread.Sleep(100);

            //6. 设置为可连接模式
            Send("R,1");
            // The longest pause, 1500 ms, follows "R,1", the same command RebootModule sends.
            System.Threading.Thread.Sleep(1500);

            //载入设置
            Send(BLESettingProfile.SUW_1);
            System.Threading.Thread.Sleep(100);

            Send(BLESettingProfile.SUW_2);
            System.Threading.Thread.Sleep(100);

            Send(BLESettingProfile.SUW_3);
            System.Threading.Thread.Sleep(100);

            Send(BLESettingProfile.SUW_4);
        }

        /// <summary>
        /// 收到串口的数据事件
        /// </summary>
        private void OnSerialDataReceived()
        {
            byte[] buffer = null;
            // Reads exactly the bytes available at this moment, as one chunk.
            int byteCount = bleSlave.Available;
            if (byteCount > 0)
            {
                // The timer is paused while the chunk is queued and rearmed to 50 ms afterwards,
                // so each new chunk pushes the next tick back.
                triggerTimer.Change(Timeout.Infinite, Timeout.Infinite);
                buffer = new byte[byteCount];
                bleSlave.Read(buffer, 0, byteCount);

                try
                {
                    lock (buffer_SerialDataReceived)
                        buffer_SerialDataReceived.Enqueue(buffer);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteInfo(typeof(BLE), "OnSerialDataReceived() exception");
                    LogHelper.WriteInfo(typeof(BLE), ex.Message);
                    LogHelper.WriteInfo(typeof(BLE), Encoding.UTF8.GetString(buffer, 0, buffer.Length));
                    // If the enqueue fails, the chunk is dropped and the timer is left paused.
                    return;
                }
                triggerTimer.Change(50, Timeout.Infinite);
            }
        }

        List<byte> WholeByte = new List<byte>();
        /// <summary>
        /// 定时从串口读取数据
        /// </summary>
        /// <param name="sender"></param>
        private void triggerTimer_Tick(object sender)
        {
            string dataReceive = null;
            byte[] buffer;
            try
            {
                // Dequeue on an empty queue throws. The exception is caught and logged, and the
                // tick goes on with no new line.
                // The reader thread queues while ticks may overlap, so the queue and WholeByte are
                // taken under the queue's lock.
                lock (buffer_SerialDataReceived)
                {
                    buffer = buffer_SerialDataReceived.Dequeue();
                    WholeByte.AddRange(buffer);
                    // A chunk closes a line only if its last byte is 0x0A; for example, chunks
                    // "Conn" and "ected\r\n" arriving over two ticks yield "Connected\r\n" on the
                    // second.
                    if (buffer[buffer.Length - 1] == 0x0A)
                    {
                        dataReceive = Encoding.UTF8.GetString(WholeByte.ToArray(), 0, WholeByte.Count);
                        WholeByte.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(typeof(BLE), ex.Message);
            }

            if (dataReceive != null)
            {
                lock (_lock)
                {
                    sbFormat.Append(dataReceive);
                    if (sbFormat.ToString().EndsWith("\r\n") || sbFormat.ToString().EndsWith("\r\n\n") || sbFormat.ToString().EndsWith("\n"))
                    {
                        string text = sbFormat.ToString();
                        sbFormat.Remove(0, sbFormat.Length);
                        // For example, "CMD\r\nMLDP\r\n" becomes "CMD", "MLDP" and "". The empty
                        // entries are skipped later by linePollTimer_Tick.
                        string[] lines = text.Replace("\r\n", "$").Split('$');
                        for (int i = 0; i < lines.Length; i++)
                        {
                            // Trimming removes a lone CR or LF left at either end, so "OK\r\n\n"
                            // yields "OK" and one empty entry.
                            lines[i] = lines[i].Trim('\r', '\n');
                            buffer_DataReceive.Enqueue(lines[i]);
                        }
                        // linePollStopped makes the polling timer start only once. "Connection End"
                        // stops that timer and sets linePollStopped back to true.
                        if (linePollStopped)
                        {
                            // Due time 0 runs the first poll at once; after that each poll rearms
                            // itself.
                            linePollTimer.Change(0, Timeout.Infinite);
                            linePollStopped = false;
                        }
                    }
                }
            }

            //继续触发，防止buffer_SerialDataReceived未取完
            if (buffer_SerialDataReceived.Count > 0)
            {
                // Each tick takes only one chunk, so the timer is rearmed while chunks remain.
                triggerTimer.Change(50, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Holds decoded text until a line ending is seen; it is guarded by _lock.
        /// </summary>
        StringBuilder sbFormat = new StringBuilder();
        //定时接收BB的数据
        /// <summary>
        /// 循环查询BB发送来的消息，然后序列化computer的请求，进入另一个线程进行处理
        /// </summary>
        /// <param name="sender"></param>
        private void linePollTimer_Tick(object sender)
        {
            string dataReceive = null;

            //5.1 设置后50ms读取数据缓冲区
            linePollTimer.Change(50, Timeout.Infinite);

            // Polls overlap while a handler sleeps, so the hand-off is taken under _lock.
            lock (_lock)
            {
                // Only one line is taken per tick, so a burst of n lines takes about n × 50 ms to
                // drain.
                if (buffer_DataReceive.Count > 0)
                {
                    dataReceive = buffer_DataReceive.Dequeue();
                }
            }

            if (dataReceive != null && dataReceive != "")
            {
                // An exact status line runs its handler and goes no further; any other line may
                // pass through several of the checks below.
                if (BLEMsgTable.ContainsKey(dataReceive))
                {
                    BLEMsgTable[dataReceive](dataReceive);
                }
                else
                {
                    if (Mode == WorkMode.MLDP && status == ConnectionStatus.Connected)
                    {
                        DataReceive_MLDP(dataReceive);
                    }
                    // Device-info lines are also passed on to DataReceive_CMD below.
                    if (dataReceive.StartsWith("Name="))
                    {
                        //在蓝牙没有连接时发送device info到ui，service会判断是否与app连接过
                        deviceInfo["Name="] = dataReceive;
                        if (OnGetConnectInfoEvent != null)
                            OnGetConnectInfoEvent(this, deviceInfo);
                    }
                    if (dataReceive.StartsWith("BTA="))
                    {
                        deviceInfo["BTA="] = dataReceive;
                        // The friendly name is sent when it is enabled and set, otherwise SN when
                        // set; the 100 ms sleep holds this poll.
                        if (BLESettingProfile.SNFriendlyEnabled && !string.IsNullOrEmpty(BLESettingProfile.SN_Friendly))
                        {
                            Send(BLESettingProfile.SN_Friendly);
                        }
                        else if (!string.IsNullOrEmpty(BLESettingProfile.SN))
                        {
                            Send(BLESettingProfile.SN);
                        }
                        System.Threading.Thread.Sleep(100);
                    }
                    // Every unmatched line reaches the AT-reply parser, which wakes a waiting
                    // SendAPICommand when it parses a reply.
                    DataReceive_CMD(dataReceive);
                }
            }
        }

        /// <summary>
        /// 开启通讯线程
        /// </summary>
        public void MsgThreadStart()
        {
            // Only the first call creates the thread; later calls do nothing.
            if (SendMsg_MLDP == null)
            {
                //开启线程，通过函数改变变量
                SendMsg_MLDP = new Thread(new ThreadStart(SendMsgToSCPI));
                SendMsg_MLDP.Start();
                SendMsg_MLDP.IsBackground = true;
            }
        }
        /// <summary>
        /// 开启发送线程
        /// </summary>
        private void SendToBLEThreadStart()
        {
            // Only the first call creates the send thread.
            if (SendToBLE == null)
            {
                SendToBLE = new Thread(new ThreadStart(SendMsgByBLE));
                SendToBLE.Start();
                SendToBLE.IsBackground = true;
            }
        }
        /// <summary>
        /// 发送消息至蓝牙线程
        /// </summary>
        private void SendMsgByBLE()
        {
            while (true)
            {
                // In CMD mode the thread waits for a signal before each pass.
                if (mode == WorkMode.CMD)
                {
                    _wh_dataSend.WaitOne();
                }
                byte[] bytes = null;
                lock (_lock_SendToBLE)
                {
                    if (buffer_DataSend.Count > 0)
                    {
                        bytes = buffer_DataSend.Dequeue();
                    }
                }
                // A message taken while the link is not connected in MLDP mode is discarded, not
                // kept for later.
                if (bytes != null && bytes.Length != 0)
                {
                    //向蓝牙模块发送数据，模块在监听数据
                    if (mode == WorkMode.MLDP && status == ConnectionStatus.Connected)
                    {
                        SliceBytesToSend(bytes, SINGLE_PACKET_LENGTH);
                    }
                }
                // The count is read without the lock; an enqueue after this check still sets the
                // event, so the wait returns.
                if (buffer_DataSend.Count == 0)
                {
                    _wh_dataSend.WaitOne();
                }
            }
        }
        /// <summary>
        /// 代理定义，连接了
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        delegate bool MsgTableEventHandler(object sender);

        /// <summary>
        /// 启动线程将传入的指令传到到蓝牙模块中
        /// </summary>
        public void Start()
        {
            //界面返回msg = DIALOG代表BB界面上按下了连接按钮

            Action<string> MldpEntered = (commandInfo) =>
            {
                try
                {
                    // Entering MLDP takes effect only after Connect has set the status; the
                    // handshake timer then fires every 1000 ms. Connect creates that timer, and if
                    // it is null the exception is caught and logged.
                    if (Status == ConnectionStatus.Connected)
                    {
                        mode = WorkMode.MLDP;
                        //启动计时器
                        bleSlave.DiscardOutputBuffer();
                        handshakeTimer.Change(1000, 1000);
                    }
                }
                catch
                {
                    LogHelper.WriteInfo(typeof(BLE), "SwitchToMldpMode() exception");
                }
            };

            Action<string> CMD = (commandInfo) =>
            {
                try
                {
                    SwitchToCmdMode();
                }
                catch
                {
                    LogHelper.WriteInfo(typeof(BLE), "SwitchToCmdMode() exception");
                }
            };

            Action<string> ConnectEnd = (commandInfo) =>
            {
                try
                {
                    // Tears a session down: timers stop, the link returns to command mode,
                    // counters reset, and both MLDP queues are emptied so nothing from the old
                    // connection is delivered or sent.
                    if (sendLivedataTimer != null)
                    {
                        sendLivedataTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    if (handshakeTimer != null)
                    {
                        handshakeTimer.Dispose();
                        handshakeTimer = null;
                    }
                    SwitchToCmdMode();
                    NFail_num = 0;
                    connectedAPP = "";
                    // Listeners are notified before Status becomes DisConnected, so they may still
                    // read Connected.
                    if (OnGetConnectInfoEvent != null) OnGetConnectInfoEvent(this, deviceInfo);
                    Status = ConnectionStatus.DisConnected;

                    linePollTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    linePollStopped = true;
                    lock (_lock)
                        queueBuffer_DataReceive.Clear();
                    lock (_lock_SendToBLE)
                        buffer_DataSend.Clear();

                    // idx_Reboot rises with each Connect and is cleared by an "@" reply, so more
                    // than 3 connections in a row without a handshake reboot the module.
                    if (idx_Reboot > 3)
                    {
                        Reboot();
                        idx_Reboot = 0;
                    }
                }
                catch
                {
                    LogHelper.WriteInfo(typeof(BLE), "ConnectEnd() exception");
                }
            };

            Action<string> Connect = (commandInfo) =>
            {
                try
                {
                    // Runs in command mode to resend the SUW settings, then raises the config pin;
                    // mode stays CMD until "MLDP" arrives.
                    SwitchToCmdMode();
                    NFail_num = 0;
                    if (!isModuleOpened)
                        deviceInformation[2] = "Connected=no";
                    Send(BLESettingProfile.SUW_1);
                    System.Threading.Thread.Sleep(50);
                    Send(BLESettingProfile.SUW_2);
                    System.Threading.Thread.Sleep(50);
                    Send(BLESettingProfile.SUW_3);
                    System.Threading.Thread.Sleep(50);
                    Send(BLESettingProfile.SUW_4);
                    System.Threading.Thread.Sleep(50);
                    SwitchToMldpMode();

                    //启动计时器
                    idx_KillConnection = 0;
                    idx_Reboot++;
                    // Created stopped; MldpEntered starts it.
                    handshakeTimer = new Timer(handshakeTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);

                    Status = ConnectionStatus.Connected;
                }
                catch
                {
                    LogHelper.WriteInfo(typeof(BLE), "Connect() exception");
                }
            };

            Action<string> BLELiveDataStart = (commandInfo) =>
            {
                try
                {
                    // An interval may follow a space, so "DATA:LIVe:ECHO? 500" sets 500 ms. Text
                    // that int.Parse rejects queues an error reply and keeps the old interval.
                    string[] parts = commandInfo.Split(' ');
                    if (parts.Length > 1)
                    {
                        //Update time interval.
                        TIME_INTERVAL_LIVEDATA = int.Parse(parts[1]);
                    }
                }
                catch
                {
                    AddSendQueue(string.Format("Error:{0},{1}", START_UPLOAD, PARAMETER_ERROR));
                }

                try
                {
                    if (sendLivedataTimer == null)
                    {
                        // Due time 0 sends the first request at once, then one per interval.
                        sendLivedataTimer = new Timer(StartSendLivedata, null, 0, TIME_INTERVAL_LIVEDATA);
                    }
                    else
                    {
                        sendLivedataTimer.Change(0, TIME_INTERVAL_LIVEDATA);
                    }
                }
                catch (System.Exception ex)
                {
                    LogHelper.WriteInfo(typeof(BLE), "Base.StartLivedata()" + ex.Message);
                }
            };
            //停止实时数据输出
            Action<string> BLELiveDataStop = (commandInfo) =>
            {
                try
                {
                    if (sendLivedataTimer != null)
                    {
                        sendLivedataTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    else
                    {
                        throw new System.Exception("SendLiveDataTimer == null");
                    }
                }
                catch
                {
                    LogHelper.WriteInfo(typeof(BLE), "Base.StopLicedata() return false");
                }
            };

            //接听指令
            Action<string> ABORT = (commandInfo) =>
            {
                //断连处理，超过10次且少于13次时，结束连接
                NFail_num++;
                try
                {
                    // Only the 11th and 12th NFail lines since the last reset end the connection;
                    // later ones are just counted. Connect and ConnectEnd reset the count.
                    if (NFail_num > 10 && NFail_num < 13)
                    {
                        //停止发送实时数据处理
                        if (sendLivedataTimer != null)
                        {
                            sendLivedataTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        }
                        //说明连接数超过最大
                        bleSlave.DiscardOutputBuffer();
                        bleSlave.DiscardInputBuffer();
                        // Queued serial chunks are cleared under the same lock that the reader and
                        // the trigger tick use.
                        lock (buffer_SerialDataReceived)
                            buffer_SerialDataReceived.Clear();
                        SwitchToCmdMode();
                        StopConnection();
                        LogHelper.WriteInfo(typeof(BLE), "NFail : Handling exceptions");

                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteInfo(typeof(BLE), string.Format("NFail : {0}", ex.Message));
                }
            };


            // Keys must match a whole received line exactly, after trimming.
            BLEMsgTable = new Dictionary<string, Action<string>>()
            {
                {"Connected", Connect },
                {"MLDP", MldpEntered},
                {"Connection End", ConnectEnd},
                {"CMD", CMD},
                {"NFail",ABORT }
            };

            InstructionTable = new Dictionary<string, Action<string>>()
            {
                {START_UPLOAD, BLELiveDataStart },
                {STOP_UPLOAD, BLELiveDataStop },
            };
        }

        /// <summary>
        /// Ticks 1 to 20 each queue "CODE?", and tick 21, about 21 s after MldpEntered starts the
        /// 1000 ms timer, stops the timer and ends the connection; an "@" reply disposes the timer
        /// before that.
        /// </summary>
        private void handshakeTimer_Tick(object obj)
        {
            
            //Connection timeout
            idx_KillConnection++;     //对话次数+1       
            if (idx_KillConnection > 20)
            {
                //无需timer，自身从busyh回到off
                idx_KillConnection = 0;
                handshakeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                KillConnection(obj);
            }
            else
            {
                AddSendQueue(DIALOG);
            }
        }
        /// <summary>
        /// 线程，根据指定的大小分包发送
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="length"></param>
        private void SliceBytesToSend(byte[] bytes, int length)
        {
            try
            {
                bleSlave.DiscardOutputBuffer();
                // For example, 45 bytes with length 20 give 3 packets of 20, 20 and 5 bytes, each
                // followed by a PackIntervalMillisecond pause.
                int packetCount = (int)Math.Ceiling((double)bytes.Length / length);
                int lastPacketLength = bytes.Length - (packetCount - 1) * length;
                for (int i = 0; i < packetCount; i++)
                {
                    int packetLength = i == packetCount - 1 ? lastPacketLength : length;
                    bleSlave.Client.Write(bytes, i * length, packetLength);
                    Thread.Sleep(PackIntervalMillisecond);
                }
            }
            catch (Exception ex)
            {
                // An exception drops the rest of the message.
                LogHelper.WriteInfo(typeof(BLE), "BLE.Base.SliceBytesToSend: " + ex.Message);
            }
        }

        /// <summary>
        /// 定时返回实时数据
        /// </summary>
        /// <param name="sender"></param>
        private void StartSendLivedata(object sender)
        {
            try
            {
                // The request goes into the receive queue, so SendMsgToSCPI forwards it to the
                // application as if the app had asked.
                AddReceiveQueue(GET_LIVEDATA_FROM_SCPI);
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(typeof(BLE), "BLE.Base.StartSendLivedata: " + ex.Message);
                LogHelper.WriteInfo(typeof(BLE), "BLE.Base.StartSendLivedata: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// 设置蓝牙
        /// </summary>
        /// <param name="isUpLoad"></param>
        /// <param name="timeIntervalMillisecond"></param>
        /// <returns></returns>
        public bool DataLiveUpLoadStatusChanged(bool isUpLoad, int timeIntervalMillisecond)
        {
            // Nothing changes unless a connection is up, and false then means not connected.
            if (Status != ConnectionStatus.Connected)
            {
                return false;
            }
            try
            {
                if (isUpLoad)
                {
                    if (sendLivedataTimer == null)
                    {
                        // Unlike the app-driven start, this interval is not stored in
                        // TIME_INTERVAL_LIVEDATA.
                        sendLivedataTimer = new Timer(StartSendLivedata, null, 0, timeIntervalMillisecond);
                    }
                    else
                    {
                        sendLivedataTimer.Change(0, timeIntervalMillisecond);
                    }
                }
                else
                {
                    if (sendLivedataTimer != null)
                        sendLivedataTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(typeof(BLE), ex.Message);
                // An interval the Timer rejects, such as a negative value other than -1, ends here
                // with false.
                return false;
            }
        }
    }
}
