/*
 * Keeps a single lazily created BLE client that drives the Bluetooth module through the wake GPIO
 * line. InitializeBLEModule must run first: it calls Initialize, records success in the static
 * flag, then opens or closes the module. OpenModule and CloseModule update isModuleOpened and
 * raise OnModuleStatusChangedEvent only on success. CloseModule first leaves MLDP for command
 * mode, then drops the wake line and sends the module dormant. The static lock objects and flags
 * are shared by every member of the partial class.
 */
using System;
using System.IO.Ports;
using SYLAVIO.Core;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.OS.Platform;
using SelreFen.IO.Log;

namespace SYLAVIO.BTLE
{
    public partial class BLE : IClient
    {
        private static object atCommandLockObject = new object();

        private static readonly Object _handshakeTimerLock = new Object();

//同步锁
        private static object syncObject = new object();

        /// <summary>
        /// Written only inside the lock in Entity.
        /// </summary>
        private static BLE _entity = null;

        /// <summary>
        /// Static, so it belongs to the single instance; set true only after Initialize succeeds,
        /// or directly through IsInitialize.
        /// </summary>
        private static bool isInitialize = false;

        /// <summary>
        /// A subkey path under HKEY_CURRENT_USER, deleted by ClearRegistryInfo.
        /// </summary>
        private static readonly string BluetoothTypeFlag = "SYLAVIO\\BluetoothTypeFlag";

        /// <summary>
        /// 单例模式
        /// </summary>
        public static BLE Entity
        {
            get
            {
                // Double-checked creation under syncObject, so only one instance is made.
                if (_entity == null)
                {
                    lock (syncObject)
                    {
                        if (_entity == null)
                            _entity = new BLE();
                    }
                }
                return _entity;
            }
        }

        #region [构造函数]
        /// <summary>
        /// Private, so the only instance is the one Entity creates.
        /// </summary>
        private BLE()
        {
        }
        #endregion  [构造函数]
        
        /// <summary>
        /// 蓝牙模块的逻辑启动处理
        /// </summary>
        /// <param name="enabled"></param>
        public static void InitializeBLEModule(bool enabled)
        {
            // If Initialize fails, the flag and the module power are left unchanged.
            if (Entity.Initialize())
            {
                isInitialize = true;
                // The module is powered only when both the caller and the stored profile enable
                // it. Otherwise it is closed.
                if (enabled && BLESettingProfile.Enabled)
                    Entity.OpenModule();
                else
                    Entity.CloseModule();
            }
        }

        #region 蓝牙模块的状态变量(真实模块 + 模拟模块)
        //状态变量
        private bool isModuleOpened = false; //蓝牙模块是否开启
        public bool IsModuleOpened
        {
            get
            {
                return isModuleOpened;
            }
        }
        private string hwVersion = "";       //蓝牙模块硬件版本
        public string HwVersion
        {
            get
            {
                return hwVersion;
            }
        }
        private string fwVersion = "";       //蓝牙模块软件版本
        public string FwVersion
        {
            get
            {
                return fwVersion;
            }
        }
        private string bluetoothAddress = "";//蓝牙模块地址
        public string BluetoothAddress
        {
            get
            {
                // The address is read only when the info has exactly 7 fields. The first four
                // characters of field 0 are dropped; otherwise the last value is returned.
                if (deviceInformation.Length == API.ATResponse.DeviceInfoLines)
                {
                    bluetoothAddress = deviceInformation[0].Substring(4);
                }
                // The value is cached, so after one complete info read the address stays even when
                // deviceInformation later has another length.
                return bluetoothAddress;
            }
        }
        private string connectedAPP = "";         //最后一次连接的app
        public string ConnectedAPP
        {
            get
            {
                return connectedAPP;
            }
            set
            {
                connectedAPP = value;
            }
        }
        /// <summary>
        /// Starts as an empty array rather than null, so the length check in BluetoothAddress works
        /// before any info is read.
        /// </summary>
        private string[] deviceInformation = new string[0];
        public string[] DeviceInformation
        {
            get
            {
                // Returns the array itself, not a copy, so callers share its contents.
                return deviceInformation;
            }
        }

        public bool IsInitialize
        {
            get
            {
                return isInitialize;
            }
            set
            {
                isInitialize = value;
            }
        }

        /// <summary>
        /// 是否开启蓝牙
        /// </summary>
        /// <returns>是否开启成功</returns>
        public bool OpenModuleOnly()
        {
            // Unlike OpenModule, this switches echo after waking and raises no status event.
            if (GPIO.SetLevel(Core.Gpios.BLUETOOTH_WAKE, GPIOLevel.Level_High))
            {
                isModuleOpened = true;//改变开关的状态
                // Wait for the module to wake before echo is sent.
                System.Threading.Thread.Sleep(500);
                SwitchEcho();

                return true;
            }

            return false;
        }
        public bool OpenModule()
        {
            // If the GPIO write fails, the flag stays false and no event is raised.
            if (GPIO.SetLevel(Core.Gpios.BLUETOOTH_WAKE, GPIOLevel.Level_High))
            {
                isModuleOpened = true;//改变开关的状态
                System.Threading.Thread.Sleep(500);
                // The event carries the new state and is raised after the 500 ms wake wait; the
                // null check skips it when nobody subscribes.
                if (OnModuleStatusChangedEvent != null) OnModuleStatusChangedEvent(this.IsModuleOpened);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否关闭蓝牙
        /// </summary>
        /// <returns>是否关闭成功</returns>
        public bool CloseModule()
        {
            // The link is left for CMD mode first, so the dormant command is taken as a command.
            if (mode == WorkMode.MLDP)
                SwitchToCmdMode();
            // If either the GPIO write or the dormant switch fails, false is returned,
            // isModuleOpened stays true and no event is raised, even when the wake line was
            // already lowered.
            if (GPIO.SetLevel(Core.Gpios.BLUETOOTH_WAKE, GPIOLevel.Level_Low))
            {
                if (SwitchToDormantMode())
                {
                    isModuleOpened = false;//改变开关的状态
                    System.Threading.Thread.Sleep(500);
                    if (OnModuleStatusChangedEvent != null) OnModuleStatusChangedEvent(this.IsModuleOpened);
                    return true;
                }
            }
            return false;
        }

        public void ClearRegistryInfo(Roles _role)
        {
            try
            {
                if (_role == Roles.Destroyer)
                {
                    // The key is removed only for the Destroyer role.
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(BluetoothTypeFlag);
                }
            }
            catch (Exception ex)
            {
                // Errors such as a missing subkey, for which DeleteSubKey throws, are only logged
                // and never passed to the caller.
                LogHelper.WriteInfo(typeof(BLE), "Clear registry information faild");
                LogHelper.WriteInfo(typeof(BLE), ex.Message);
            }

        }

        #endregion

        #region [自定义event 引发父窗口显示]

        //联系ET的可选逻辑或者UI代理
        public event ModuleStatusChangedEventHandler OnModuleStatusChangedEvent;
        #region [APP的代理IClient类接口继承]
        public event ReceivedDataChangedEventHandler OnReceivedDataChangedEvent;
        public event ConnectionStatusChangedEventHandler OnConnectionStatusChangedEvent;
        public event GeneratePasscodeEventHandler OnGeneratePasscodeEvent;
        public event GetConnectedInfoEventHandler OnGetConnectInfoEvent;
        #endregion

        #endregion [自定义event 引发父窗口显示]
    }
}
