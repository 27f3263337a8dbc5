/*
 * Drives the module's command side. SwitchToCmdMode and SwitchToMldpMode set the
 * BLUETOOTH_COMM_CONFIG pin low or high. SendAPICommand writes an AT command and blocks until
 * HandleATCommandResponse stores a parsed reply and sets _autoATCommandEvent; that handler is fed
 * by DataReceive_CMD on the line-polling timer thread. _atResponse and that event are the hand-off
 * between the caller's thread and the timer thread, and atCommandLockObject lets only one caller
 * wait on them at a time. Reboot and KillConnection switch to command mode before issuing their
 * command, because Send writes to the port only in CMD mode.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SelreFen.Comm.Core;
using SelreFen.OS.Platform;
using SelreFen.IO.Log;

namespace SYLAVIO.BTLE
{
    public partial class BLE
    {
        /// <summary>
        /// 存放当前AT指令队列
        /// </summary>
        private Queue<string> queueBuffer_CMD = new Queue<string>();

        /// <summary>
        /// 依靠自带类型定时器
        /// </summary>
        private AutoResetEvent _autoATCommandEvent = new AutoResetEvent(false);

        /// <summary>
        /// Latest parsed reply, written on the polling thread and read by the waiting sender; null
        /// means nothing has arrived since the last reset.
        /// </summary>
        private API.ATResponse _atResponse = null;

        /// <summary>
        /// Set by the first SwitchEcho call, so the echo command is sent at most once per instance.
        /// </summary>
        private bool Echo;

        //指令通道等待
        EventWaitHandle _wh_CMD = new AutoResetEvent(false);



        /// <summary>
        /// 获取设备连接的状态信息
        /// </summary>
        /// <returns></returns>
        public bool BLETest()
        {
            // The loop sends "+" once, then again while nothing was signalled and i passes 0, 1
            // and 2, so there are up to four sends in all.
            int i = 0;
            bool answered = false;
            lock (atCommandLockObject)
            {
                do
                {
                    Send("+");
                    answered = _autoATCommandEvent.WaitOne(1000, false); //超时时间为1000ms
                    // A signal carrying another reply, or no reply, ends the loop at once with
                    // false, because the while test repeats only when nothing was signalled.
                    if (answered && _atResponse != null && _atResponse.Command == "+")
                        return true;

                } while (!answered && i++ < 3);
            }
            return false;
        }

        /// <summary>
        /// SPP模式下，切换到AT指令模式
        /// </summary>
        /// <returns></returns>
        public bool SwitchToCmdMode()
        {
            try
            {
                // Pausing the live-data timer first stops it from queueing more live-data requests
                // while the link is in command mode.
                if (sendLivedataTimer != null)
                    sendLivedataTimer.Change(Timeout.Infinite, Timeout.Infinite);

                if (GPIO.SetLevel(Core.Gpios.BLUETOOTH_COMM_CONFIG, GPIOLevel.Level_Low))
                {
                    Mode = WorkMode.CMD;
                    return true;
                }
                else
                {
                    // A failed pin write becomes an exception so it shares the logging path below;
                    // Mode stays as it was and false is returned.
                    throw new Exception("return false");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(typeof(BLE), "SwitchToCmdMode faild" + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// AT指令消息处理
        /// </summary>
        /// <param name="dataReceive"></param>
        private void DataReceive_CMD(string dataReceive)
        {
            // Lines that ATResponse.Parse does not turn into a response are ignored, so they wake
            // no waiting sender.
            API.ATResponse atResponse = API.ATResponse.Parse(dataReceive);
            if (atResponse != null)
            {
                HandleATCommandResponse(atResponse);
            }
        }

        /// <summary>
        /// 依靠定时器等待返回指令
        /// </summary>
        /// <param name="atCommand"></param>
        internal API.ATResponse SendAPICommand(API.ATCommand atCommand)
        {
            // While the module is open, the command is sent up to three times with up to 1 s wait
            // each, until a reply comes.
            lock (atCommandLockObject)
            {
                // Clearing the old reply and resetting the event before sending keeps a late reply
                // from an earlier command from being taken as this one's.
                _atResponse = null;
                _autoATCommandEvent.Reset();
                if (isModuleOpened)
                {
                    //发送3次指令，每次等待返回值
                    for (int i = 0; i < 3; i++)
                    {
                        // Send writes only in CMD mode, so in any other mode no attempt is made
                        // and the three passes end at once with no reply.
                        if (mode == WorkMode.CMD)
                        {
                        Send(atCommand.Command);
                            if (_autoATCommandEvent.WaitOne(1000, false))
                                break;
                        }
                    }
                }
                // The result is the response to this command, or none (a timeout) if it got no reply.
                if (_atResponse != null)
                    return API.ATResponse.Clone(_atResponse);
                else
                    return API.ATResponse.Clone(null);
            }
        }

        /// <summary>
        /// 将收到的AT指令响应报文推送给请求AT指令
        /// </summary>
        /// <param name="atResponse"></param>
        private void HandleATCommandResponse(API.ATResponse atResponse)
        {
            // The reply is stored before the event is set, so the woken sender reads this reply.
            _atResponse = atResponse;
            _autoATCommandEvent.Set();
        }


        /// <summary>
        /// 结束当前蓝牙连接
        /// 会将状态标记disconnected
        /// </summary>
        void KillConnection(object obj)
        {
            //判断蓝牙的连接状态
            SwitchToCmdMode();
            StopConnection();
        }

        /// <summary>
        /// 重启蓝牙模块
        /// </summary>
        public void Reboot()
        {
            //判断蓝牙的连接状态
            SwitchToCmdMode();
            RebootModule();
        }
        /// <summary>
        /// 切换至MLDP通讯模式
        /// </summary>
        public bool SwitchToMldpMode()
        {
            // Only the pin changes here; Mode becomes MLDP later, when the MldpEntered handler
            // sees the module's "MLDP" line.
            if (GPIO.SetLevel(Core.Gpios.BLUETOOTH_COMM_CONFIG, GPIOLevel.Level_High))
            {
                return true;
            }
            return false;
        }
    }
}
