/*
 * Carries MLDP-mode traffic from the module to the application. DataReceive_MLDP takes each line
 * handed over by the polling timer and first finishes the connection handshake. After that,
 * AddReceiveQueue queues the lines for the SendMsgToSCPI thread, which passes them to
 * OnReceivedDataChangedEvent. queueBuffer_DataReceive is shared under _lock, and _wh_MLDP wakes
 * the thread whenever a line is added; the live-data timer feeds the same queue.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using SelreFen.Comm;
using SelreFen.Comm.Core;
using SelreFen.IO.Log;
using SYLAVIO.BTLE.API;

namespace SYLAVIO.BTLE
{
    /// <summary>
    /// 蓝牙MLDP模式下，通讯协议的相关封装操作
    /// </summary>
    partial class BLE
    {
        /// <summary>
        /// 消息队列的处理线程
        /// </summary>
        private Thread SendMsg_MLDP = null;

        string terminator = string.Empty;

        /// <summary>
        /// MLDP模式下存放缓冲区util以0x0A终止
        /// </summary>
        private Queue<string> queueBuffer_DataReceive = new Queue<string>();
        /// <summary>
        /// Auto-reset, so a Set made while the thread is busy is kept and lets its next wait return
        /// at once.
        /// </summary>
        EventWaitHandle _wh_MLDP = new AutoResetEvent(false);

        /// <summary>
        /// MLDP模式下，接收数据业务的相关处理
        /// </summary>
        private void SendMsgToSCPI()
        {
            while (true)
            {
                string commandInfo = null;
                lock (_lock)
                {
                    if (queueBuffer_DataReceive.Count > 0)
                    {
                        commandInfo = queueBuffer_DataReceive.Dequeue();
                    }
                }
                // Empty and null entries are skipped without raising the event.
                if (commandInfo != null && commandInfo != string.Empty)
                {
                    if (OnReceivedDataChangedEvent != null)
                    {
                        // The module's own "MLDP" and "ConnParam..." status lines are dropped here
                        // rather than forwarded, and every line is dropped while no handler is
                        // attached.
                        if (commandInfo != "MLDP" && !commandInfo.StartsWith("ConnParam"))
                        {
                            OnReceivedDataChangedEvent(commandInfo);
                        }
                    }

                }
                // The count is read outside the lock; a line added after this check still sets
                // _wh_MLDP, so the wait returns.
                if (queueBuffer_DataReceive.Count == 0)
                {
                    _wh_MLDP.WaitOne();
                }
            }
        }
        /// <summary>
        /// MLDP模式下消息的接受处理
        /// </summary>
        /// <param name="dataReceive"></param>
        private void DataReceive_MLDP(string dataReceive)
        {
            #region [打开Mode 1重置使能AT CMD]
            if (dataReceive.StartsWith("CMD\r\n"))
            {
                mode = WorkMode.CMD;
                SwitchToMldpMode();
            }
            #endregion

            if (handshakeTimer != null)
            {
                lock (_handshakeTimerLock)
                {
                    // Checked again under the lock because another thread can dispose and clear
                    // the timer between the outer test and taking the lock.
                    if (handshakeTimer != null)
                    {
                        // While the timer exists, every line is consumed here. Only a line
                        // starting with "@" ends the handshake; any other line is dropped at the
                        // return below.
                        if (dataReceive.StartsWith("@"))
                        {
                            handshakeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            handshakeTimer.Dispose();
                            handshakeTimer = null;

                            //此步骤有时BB会发送连续两次@
                            connectedAPP = dataReceive.Substring(1);
                            dataReceive = null;
                            // Reset so that ConnectEnd counts again from zero the connections that
                            // end without a handshake.
                            idx_Reboot = 0;
                            if (OnGetConnectInfoEvent != null) OnGetConnectInfoEvent(this, deviceInfo);
                            //新的连接过程开始
                        }
                        return;
                    }
                }
            }

            // After the handshake, app lines are queued only while connected, and further "@"
            // lines are ignored.
            if (!dataReceive.StartsWith("@") && status == ConnectionStatus.Connected)
                AddReceiveQueue(dataReceive);
        }

        /// <summary>
        /// 添加消息到队列
        /// </summary>
        /// <param name="dataReceive"></param>
        private void AddReceiveQueue(string dataReceive)
        {
            if (dataReceive != null)
            {
                // Enqueued under _lock, both from the line-polling callback and from the
                // live-data timer.
                lock (_lock)
                    queueBuffer_DataReceive.Enqueue(dataReceive);
                // Set after the enqueue so the woken thread finds the line.
                _wh_MLDP.Set();
                LogHelper.WriteInfo(typeof(BLE), String.Format("Add to the receive queue: {0}", dataReceive));
            }
        }
    }
}
