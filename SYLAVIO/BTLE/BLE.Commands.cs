/*
 * Wraps the module's text commands. Each method builds a command string and passes it to
 * SendAPICommand, which blocks for up to three one-second attempts, and reports true only when the
 * returned response has FrameStatus.OK. Getters copy the reply's Data lines into their out
 * parameters, which are first set to empty values so they are defined when the call fails.
 * SetFeatures and SetServices first fold their flag arguments into one number and send it as eight
 * hex digits. SwitchToDormantMode differs from the rest: it sends without waiting and always
 * reports success.
 */
using System;

namespace SYLAVIO.BTLE
{
    /// <summary>
    /// 蓝牙模块对外的可用性命令
    /// </summary>
    partial class BLE
    {

        /// <summary>
        /// 重启动蓝牙模块，电源自动不会被关闭
        /// </summary>
        public bool RebootModule()
        {
            //发送R,1命令
            API.ATResponse response = SendAPICommand(new API.ATCommand("R,1"));
            // Any status other than OK, including whatever SendAPICommand returns after a timeout,
            // gives false.
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// !置为接听状态等上层应用监听了数据会自动关闭
        /// </summary>
        /// <returns></returns>
        public bool SwitchToDormantMode()
        {
            // Goes through Send directly, so no reply is awaited; in MLDP mode the text is queued
            // for the send thread rather than written.
            Send("O");
            return true;
        }

        /// <summary>
        /// 自己回显最后一个成功
        /// </summary>
        /// <returns></returns>
        public bool SwitchEcho()
        {
            if (!Echo)
            {
                // The flag is set before the command is sent, so even after a failed first attempt
                // every later call returns false without sending.
                Echo = true;
                API.ATResponse response = SendAPICommand(new API.ATCommand("+"));
                if (response.Status == API.ATResponse.FrameStatus.OK)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取蓝牙的基本信息
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        public bool GetDeviceInfo(out string[] deviceInfo)
        {
            // Starts as an empty array, so a failed query leaves the caller a zero-length array
            // rather than null.
            deviceInfo = new string[0]; ;
            API.ATResponse response = SendAPICommand(new API.ATCommand("D"));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                // The whole Data array is returned, one entry per line the parser kept.
                deviceInfo = response.Data;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取得蓝牙模块的出厂固件信息
        /// </summary>
        /// <param name="fwVersion"></param>
        /// <returns></returns>
        public bool GetFwVersion(out string fw)
        {
            fw = string.Empty;
            API.ATResponse response = SendAPICommand(new API.ATCommand("GDF"));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                // Only the first data line is taken as the version text.
                fw = response.Data[0];
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取得蓝牙模块的出厂硬件信息
        /// </summary>
        /// <param name="fwVersion"></param>
        /// <returns></returns>
        public bool GetHwVersion(out string hw)
        {
            hw = string.Empty;
            API.ATResponse response = SendAPICommand(new API.ATCommand("GDH"));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                hw = response.Data[0];
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取得蓝牙模块的软件SW信息
        /// </summary>
        /// <param name="fwVersion"></param>
        /// <returns></returns>
        public bool GetSwVersion(out string sw)
        {
            sw = string.Empty;
            API.ATResponse response = SendAPICommand(new API.ATCommand("GDR"));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                sw = response.Data[0];
                return true;
            }
            return false;
        }

        /// <summary>
        /// 结束蓝牙连接
        /// </summary>
        /// <returns></returns>
        public bool StopConnection()
        {
            // KillConnection and the NFail handler each call SwitchToCmdMode before this, so the
            // command is written directly.
            API.ATResponse response = SendAPICommand(new API.ATCommand("K"));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取蓝牙的RSSI
        /// </summary>
        /// <param name="rssi"></param>
        /// <returns></returns>
        public bool GetRSSI(out string rssi)
        {
            rssi = string.Empty;
            API.ATResponse response = SendAPICommand(new API.ATCommand("M"));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                // The RSSI is returned as the module's text, not converted to a number.
                rssi = response.Data[0];
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 设置发射功率
        /// </summary>
        /// <param name="value">功率 => | 0:-23.5dBm | 1:-17dBm | 2:-11.5dBm | 3:-5.5dBm | 4:0dBm | 5:-4dBm | 6:+4dBm | 7:标准发送功率(+8dBm) |</param>
        /// <returns></returns>
        public bool SetTXPower(int value)
        {
            // Values outside 0..7 return false without anything being sent; for example 7 sends
            // "SP,7", while 8 sends nothing.
            if (value >= 0 && value <= 7)
            {
                API.ATResponse response = SendAPICommand(new API.ATCommand(string.Format("SP,{0}", value)));
                if (response.Status == API.ATResponse.FrameStatus.OK)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置蓝牙模块名字
        /// </summary>
        /// <param name="name">发射名称</param>
        /// <returns></returns>
        public bool SetName(string name)
        {
            // The name goes into the command unchanged; for example "Meter1" becomes "SN,Meter1".
            API.ATResponse response = SendAPICommand(new API.ATCommand(string.Format("SN,{0}", name)));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 配置蓝牙模块的型号
        /// </summary>
        /// <param name="modelName">型号的字符串</param>
        /// <returns></returns>
        public bool SetModelName(string modelName)
        {
            // Same pattern as SetName with the "SDM," prefix; the text is not checked or escaped.
            API.ATResponse response = SendAPICommand(new API.ATCommand(string.Format("SDM,{0}", modelName)));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 配置硬件版本
        /// </summary>
        /// <param name="version">硬件版本</param>
        /// <returns></returns>
        public bool SetHardwareRevision(string version)
        {
            // Sent as "SDH," followed by the version text.
            API.ATResponse response = SendAPICommand(new API.ATCommand(string.Format("SDH,{0}", version)));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 配置固件版本
        /// </summary>
        /// <param name="version">固件版本</param>
        /// <returns></returns>
        public bool SetFirmwareRevision(string version)
        {
            // Sent as "SDF," followed by the version text.
            API.ATResponse response = SendAPICommand(new API.ATCommand(string.Format("SDF,{0}", version)));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 发射序列号，暂时用不到
        /// </summary>
        /// <param name="name">序列号字符串</param>
        /// <returns></returns>
        public bool SetSerializedName(string name)
        {
            // Sent as "S-," followed by the given text.
            API.ATResponse response = SendAPICommand(new API.ATCommand(string.Format("S-,{0}", name)));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 组合模块的功能
        /// </summary>
        /// <param name="feature">功能</param>
        /// <param name="features">可变参数列表</param>
        /// <returns></returns>
        public bool SetFeatures(Feature feature, params Feature[] features)
        {
            // The first flag is required and the params array may be empty; every flag is ORed in,
            // so repeating a flag changes nothing.
            uint features_value = (uint)feature;
            foreach (var item in features)
            {
                features_value |= (uint)item;
            }
            string hex = string.Empty;
            // Eight places of one hex digit each, as the module reads them: for example,
            // 0x32008000 is sent as "SR,32008000" and 0xA0000000 as "SR,A0000000".
            for (int i = 7; i >= 0; i--)
            {
                // Digit i is the quotient by 16 to the power i, and the remainder carries on to
                // the next digit. Leading zeros are kept, so 0x100 gives the digits 0, 0, 0, 0, 0,
                // 1, 0, 0, that is "00000100".
                hex += ((uint)(features_value / Math.Pow(16, i))).ToString("X");
                features_value = (uint)(features_value % Math.Pow(16, i));
            }
            API.ATResponse response = SendAPICommand(new API.ATCommand(string.Format("SR,{0}", hex)));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 组合模块的服务信息
        /// </summary>
        /// <param name="baseService">基本服务</param>
        /// <param name="services">可变参数列表</param>
        /// <returns></returns>
        public bool SetServices(Service baseService, params Service[] services)
        {
            // Same folding as SetFeatures: baseService is always included and each extra service
            // is ORed in.
            uint services_value = (uint)baseService;
            foreach (var item in services)
            {
                services_value |= (uint)item;
            }
            string hex = string.Empty;
            // Same hex digits as SetFeatures. For example, 0xC0000001 is sent as "SS,C0000001".
            for (int i = 7; i >= 0; i--)
            {
                hex += ((uint)(services_value / Math.Pow(16, i))).ToString("X");
                services_value = (uint)(services_value % Math.Pow(16, i));
            }
            API.ATResponse response = SendAPICommand(new API.ATCommand(string.Format("SS,{0}", hex)));
            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 厂商重置
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public bool FactoryReset(FactoryResetLevel level)
        {
            API.ATResponse response;
            // Part sends "SF,1"; every other level sends "SF,2".
            if (level == FactoryResetLevel.Part)
            {
                response = SendAPICommand(new API.ATCommand("SF,1"));
            }
            else
            {
                response = SendAPICommand(new API.ATCommand("SF,2"));
            }

            if (response.Status == API.ATResponse.FrameStatus.OK)
            {
                return true;
            }
            return false;
        }

    }
}
