/*
 * Tests the MQTT cloud link against a local broker: live data, SCPI lines over the IO topic,
 * retained device info, interval changes from the server, bad input, remote calls between two
 * MqttR clients and reconnection after a broker restart. The static constructor registers the SCPI
 * commands and connects the shared ClientWrapper.Entity once for the whole class. Each test then
 * watches the link's topics with a separate M2Mqtt client set up by Watch and reads arrivals with
 * Next. Payloads are protobuf, decoded with one shared ProtobufSerializer. Tests that change the
 * interval or channels put them back in finally, because the link and modules are shared.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using SelreFen.MqttR.Client;
using SelreFen.MqttR.Client.Serialization;
using SYLAVIO.CloudClient.LinkToServer;
using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Stubs.Devices;
using Xunit;

namespace SYLAVIO.Tests
{
    /// <summary>
    /// The cloud link against Debian's mosquitto on 127.0.0.1:1883 (started by .ci/run).
    /// </summary>
    public class ScpiCloudLinkTests
    {
        private static readonly ProtobufSerializer serializer = new ProtobufSerializer();

        static ScpiCloudLinkTests()
        {
            // Commands are registered before connecting so SCPI lines arriving on the IO topic can
            // be answered.
            Program.AddScpiCommands();
            // An empty serial number gets a fixed one, since the live data test compares the
            // record's device ID with it.
            if (DRADETOHost.SerialNumber.Length == 0)
                DRADETOHost.SerialNumber = "CL0001";
            ClientWrapper.Entity.Connect();
            // Waits up to 100 × 100 ms = 10 s for the link to be online; if it never comes up,
            // each test's first assertion fails instead.
            for (int i = 0; i < 100 && ClientWrapper.Entity.State != DevState.ConnectedAndOnline; i++)
                Thread.Sleep(100);
        }

        private static string Topic(string format)
        {
            MqttR link = ClientWrapper.Entity.MqttR;
            // Patterns starting with SER take only the client ID; the others take the device type
            // first and the client ID second.
            return format.StartsWith("SER") ? string.Format(format, link.ClientId) : string.Format(format, link.DeviceType, link.ClientId);
        }

        /// <summary>
        /// A second client on the broker that keeps what arrives on a topic.
        /// </summary>
        private static BlockingCollection<MqttMsgPublishEventArgs> Watch(MqttClient client, string topic)
        {
            BlockingCollection<MqttMsgPublishEventArgs> received = new BlockingCollection<MqttMsgPublishEventArgs>();
            // The handler is attached before connecting and subscribing so no arrival is missed.
            client.MqttMsgPublishReceived += (s, e) => received.Add(e);
            // A fresh random client ID, no credentials, no will message, a clean session and a 30
            // s keep-alive.
            Assert.Equal(MqttMsgConnack.CONN_ACCEPTED, client.Connect(Guid.NewGuid().ToString("N"), null, null, false, 0, false, null, null, true, 30));
            client.Subscribe(new[] { topic }, new byte[] { 1 });
            return received;
        }

        private static MqttMsgPublishEventArgs Next(BlockingCollection<MqttMsgPublishEventArgs> received, int milliseconds)
        {
            MqttMsgPublishEventArgs e;
            // Fails the test with "nothing arrived" when no message comes within the given time.
            Assert.True(received.TryTake(out e, milliseconds), "nothing arrived");
            return e;
        }

        [Fact]
        public void LiveDataArrivesAtTheIntervalAndFollowsTheController()
        {
            Assert.Equal(DevState.ConnectedAndOnline, ClientWrapper.Entity.State);
            // the simulation stands still, so the record and the readings compared are of the same moment
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            MqttClient watcher = new MqttClient("127.0.0.1", 1883, false, null, null, MqttSslProtocols.None);
            BlockingCollection<MqttMsgPublishEventArgs> received = Watch(watcher, Topic(DevTopics.PUBTopic_LD));
            // The present channels are kept so finally can load them back.
            ElectricalChannel channelA = Electricity.Entity.CHA, channelB = Electricity.Entity.CHB;
            try
            {
                // records made before channels A and B measured mA may still come (one of a switch
                // channel, as a switch test leaves B, does not deserialize: its record type has no
                // parameterless constructor)
                LiveData data = null;
                // Loads mA receive channels on A and B and reads the next record, up to 10 times,
                // until Channel1 is an LDEle_Channel; a record that fails to deserialize counts as
                // a miss.
                for (int i = 0; i < 10 && (data == null || !(data.Channel1 is LDEle_Channel)); i++)
                {
                    Assert.True(Electricity.Entity.LoadChannels(ElectricalChannel.GetChannel(ElectricalChannelItem.电流接收, ChannelGroup.CHA), null));
                    Assert.True(Electricity.Entity.LoadChannels(ElectricalChannel.GetChannel(ElectricalChannelItem.电流接收, ChannelGroup.CHB), null));
                    try { data = serializer.Deserialize<LiveData>(Next(received, 3000).Message); }
                    catch (ProtoBuf.ProtoException) { data = null; }
                }
                Assert.NotNull(data);
                MqttMsgPublishEventArgs waiting;
                // Drops whatever queued up so the timing below starts from an empty queue.
                while (received.TryTake(out waiting)) { }
                Stopwatch watch = Stopwatch.StartNew();
                for (int i = 0; i < 3; i++)
                    Next(received, 3000);
                // The first of three arrivals may come anywhere in the current interval, so three
                // take between two and three intervals; the range of 1.5 to 4 intervals leaves
                // slack either side.
                Assert.InRange(watch.ElapsedMilliseconds, LinkProfile.Interval * 3 / 2, LinkProfile.Interval * 4);
                // These checks use the record read in the loop, made while the simulation stood
                // still, so its values match the readings taken now.
                Assert.Equal("1.1.1", data.Version);
                Assert.Equal(DRADETOHost.SerialNumber, data.DeviceID);
                Assert.Equal(Controller.Entity.IntRefTemperature, data.Temperature_Data.IntRefTem, 1);
                Assert.Equal(Controller.Entity.Unit.Id, data.Temperature_Data.Unit);
                LDEle_Channel channel1 = Assert.IsType<LDEle_Channel>(data.Channel1);
                Assert.Equal(ChannelType.mA, channel1.ChannelType);
                Assert.Equal(Electricity.Entity.CHA.PV, channel1.PV.Value, 2);
            }
            finally
            {
                Electricity.Entity.LoadChannels(channelA, channelA.ChannelParams);
                Electricity.Entity.LoadChannels(channelB, channelB.ChannelParams);
                watcher.Disconnect();
            }
        }

        [Fact]
        public void AnScpiLineOnTheIOTopicIsAnsweredOnTheReplyTopic()
        {
            MqttClient watcher = new MqttClient("127.0.0.1", 1883, false, null, null, MqttSslProtocols.None);
            BlockingCollection<MqttMsgPublishEventArgs> received = Watch(watcher, Topic(DevTopics.PUBTopic_IO));
            try
            {
                // As the README sends it: field 2 (field 1, the type, left out for SCPI) holds the
                // CommandResponse {1: "server", 2: the line}.
                watcher.Publish(Topic(DevTopics.SUBTopic_IO), Encoding.UTF8.GetBytes("\u0012\u0012\u000a\u0006server\u0012\u0008MEAS:PV?"));
                // The reply on the IO publish topic carries this link's client ID and the SCPI
                // answer as bytes.
                CommandResponse reply = serializer.Deserialize<CommandResponse>(Next(received, 3000).Message);
                Assert.Equal(ClientWrapper.Entity.MqttR.ClientId, reply.ClientID);
                string[] values = Encoding.UTF8.GetString(reply.Message).Split(',');
                // MEAS:PV? answers four comma-separated fields, the first being the controller PV.
                Assert.Equal(4, values.Length);
                Assert.Equal(Controller.Entity.PV, double.Parse(values[0], CultureInfo.InvariantCulture), 1);
            }
            finally
            {
                watcher.Disconnect();
            }
        }

        [Fact]
        public void TheDeviceInfoIsKeptOnTheLWTopicWhileOnline()
        {
            MqttClient watcher = new MqttClient("127.0.0.1", 1883, false, null, null, MqttSslProtocols.None);
            BlockingCollection<MqttMsgPublishEventArgs> received = Watch(watcher, Topic(DevTopics.PUBTopic_LW));
            try
            {
                // Being retained, the info arrives just after subscribing, with no wait for a new
                // publish.
                MqttMsgPublishEventArgs e = Next(received, 3000);
                DeviceInfo info = serializer.Deserialize<DeviceInfo>(e.Message);
                Assert.True(e.Retain);
                Assert.Equal(ClientWrapper.Entity.MqttR.ClientId, info.DeviceID);
                Assert.Equal(Controller.Entity.URV, info.URV, 6);
            }
            finally
            {
                watcher.Disconnect();
            }
        }

        [Fact]
        public void TheServerSetsTheInterval()
        {
            int before = LinkProfile.Interval;
            int changed = 0;
            UpdateIntervalChangedHandler handler = interval => changed = interval;
            ClientWrapper.Entity.OnUpdateIntervalChanged += handler;
            try
            {
                // The link itself publishes the new interval on the topic it subscribes to, then
                // the test polls up to 5 s for the change.
                ClientWrapper.Entity.MqttR.Publish(Topic(DevTopics.SUBTopic_Interval), Encoding.UTF8.GetBytes("2500"));
                for (int i = 0; i < 50 && changed == 0; i++) Thread.Sleep(100);
                Assert.Equal(2500, changed);
                Assert.Equal(2500, LinkProfile.Interval);
            }
            finally
            {
                ClientWrapper.Entity.OnUpdateIntervalChanged -= handler;
                // The old interval is sent back and awaited, again up to 5 s, so later timing
                // tests run with it.
                ClientWrapper.Entity.MqttR.Publish(Topic(DevTopics.SUBTopic_Interval), Encoding.UTF8.GetBytes(before.ToString()));
                for (int i = 0; i < 50 && LinkProfile.Interval != before; i++) Thread.Sleep(100);
            }
        }

        [Fact]
        public void ABadIntervalOrMessageIsIgnoredAndTheLinkStays()
        {
            int before = LinkProfile.Interval;
            MqttClient watcher = new MqttClient("127.0.0.1", 1883, false, null, null, MqttSslProtocols.None);
            BlockingCollection<MqttMsgPublishEventArgs> received = Watch(watcher, Topic(DevTopics.PUBTopic_IO));
            try
            {
                // Zero and a non-number go to the interval topic, and two bytes that do not decode
                // go to the IO topic.
                watcher.Publish(Topic(DevTopics.SUBTopic_Interval), Encoding.UTF8.GetBytes("0"));
                watcher.Publish(Topic(DevTopics.SUBTopic_Interval), Encoding.UTF8.GetBytes("fast"));
                watcher.Publish(Topic(DevTopics.SUBTopic_IO), new byte[] { 0xFF, 0x01 });
                MqttMsgPublishEventArgs e;
                // None of them draws a reply within 1 s; the interval is unchanged and the link
                // stays online.
                Assert.False(received.TryTake(out e, 1000));
                Assert.Equal(before, LinkProfile.Interval);
                Assert.Equal(DevState.ConnectedAndOnline, ClientWrapper.Entity.State);
            }
            finally
            {
                watcher.Disconnect();
            }
        }

        [Fact]
        public void ARemoteCallGivesTheServersValueAndFalseWithoutAnswer()
        {
            MqttBrokerOptions options = new MqttBrokerOptions();
            // A caller and a server on the default broker options; the server answers requests by
            // hand in its handler.
            MqttR caller = new MqttR(options, "T", "caller1");
            MqttR server = new MqttR(options, "S", "server1");
            try
            {
                Assert.Equal(MqttMsgConnack.CONN_ACCEPTED, caller.Connect());
                Assert.Equal(MqttMsgConnack.CONN_ACCEPTED, server.Connect());
                server.MqttRReceivedEvent += (s, e) =>
                {
                    // The request decodes as five strings and an int: the first two build the
                    // reply topic, the third is echoed back, the fifth is the method name and the
                    // int is the argument.
                    object[] request = server.Serializer.Deserialize(e.Message, new[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(int) });
                    string replyTopic = string.Format("@@/{0}/{1}/200", request[0], request[1]);
                    // Twice answers at once with double the argument; Later answers from a pool
                    // thread after 500 ms; any other method gets no answer.
                    if ((string)request[4] == "Twice")
                        server.Publish(replyTopic, server.Serializer.Serialize(request[2], 2 * (int)request[5]));
                    else if ((string)request[4] == "Later")
                        ThreadPool.QueueUserWorkItem(o => { Thread.Sleep(500); server.Publish(replyTopic, server.Serializer.Serialize(request[2], "late")); });
                };
                // The server listens on @/ followed by its client ID, where the caller's requests
                // arrive.
                server.Subscribe(new[] { "@/server1" }, new byte[] { 0 });

                int value;
                Assert.True(caller.TryInvoke("server1", "Hub", "Twice", new object[] { 21 }, out value));
                Assert.Equal(42, value);
                // No answer to Unknown makes TryInvoke return false; Invoke to a client that does
                // not exist returns the int default, 0.
                Assert.False(caller.TryInvoke("server1", "Hub", "Unknown", new object[] { 1 }, out value));
                Assert.Equal(0, caller.Invoke<int>("nobody", "Hub", "Twice", 21));

                // a text call still waiting is not ended by the number reply to a call made after it
                string text = null;
                bool later = false;
                // The Later call waits on its own thread while the Twice call goes out 200 ms
                // later and is answered first.
                Thread waiting = new Thread(() => later = caller.TryInvoke("server1", "Hub", "Later", new object[] { 1 }, out text));
                waiting.Start();
                Thread.Sleep(200);
                Assert.True(caller.TryInvoke("server1", "Hub", "Twice", new object[] { 2 }, out value));
                waiting.Join();
                // The earlier call still gets its own text answer, not the number reply to the
                // later call.
                Assert.True(later);
                Assert.Equal("late", text);
            }
            finally
            {
                caller.Dispose();
                server.Dispose();
            }
        }

        [Fact]
        public void TheLinkComesBackWhenTheBrokerDoes()
        {
            // A second mosquitto on port 18830, apart from the shared broker, so it can be killed
            // and restarted.
            Process broker = Process.Start("mosquitto", "-p 18830");
            // A 2 s keep-alive lets the link notice the dead broker quickly; reconnect attempts
            // come every 200 ms.
            MqttBrokerOptions options = new MqttBrokerOptions { Port = 18830, KeepAlivePeriod = 2 };
            MqttR link = new MqttR(options, "T", "reconnect1") { AutoReconnectPeriod = 200 };
            using (ManualResetEvent back = new ManualResetEvent(false))
            {
                try
                {
                    link.MqttRReConnectedEvent += s => back.Set();
                    // Connect is retried up to 50 times, 100 ms apart after each failure, since
                    // the new broker may not be listening yet.
                    for (int i = 0; i < 50 && !link.IsConnected; i++)
                    {
                        try { link.Connect(); } catch (Exception) { Thread.Sleep(100); }
                    }
                    Assert.True(link.IsConnected);
                    broker.Kill();
                    broker.WaitForExit();
                    // Waits up to 5 s for the link to see the broker gone.
                    for (int i = 0; i < 50 && link.IsConnected; i++) Thread.Sleep(100);
                    Assert.False(link.IsConnected);
                    Thread.Sleep(500);
                    // A new broker on the same port; the link must reconnect by itself and raise
                    // its event within 10 s.
                    broker = Process.Start("mosquitto", "-p 18830");
                    Assert.True(back.WaitOne(10000));
                    Assert.True(link.IsConnected);
                }
                finally
                {
                    // Auto reconnect is turned off before Dispose so the link stops retrying; the
                    // broker is killed if still running.
                    link.AutoReconnect = false;
                    link.Dispose();
                    if (!broker.HasExited) broker.Kill();
                }
            }
        }
    }
}
