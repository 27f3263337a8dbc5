/*
 * Registers test commands on the shared SCPI listener and checks how it matches headers and
 * parameters, joins the replies of one line, queues errors, records a trace, forwards device-style
 * lines and serves a TCP port. Every test command uses one echo handler, so a reply shows exactly
 * how the listener filled the handler's suffixes and parameter slots.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SelreFen.Communication.TcpIp;
using SelreFen.Protocols.SCPI;
using Xunit;
using Listener = SelreFen.Protocols.SCPI.SCPICommandRegister.ScpiListener;

namespace SYLAVIO.Tests
{
    public class ScpiListenerTests
    {
        /// <summary>
        /// A static constructor runs once before the first test of the class, so the commands and
        /// the mV unit are added to the listener only once.
        /// </summary>
        static ScpiListenerTests()
        {
            // Echoes what the handler receives: the suffixes, then each slot as Value/Type.
            OnCommandEventHandler echo = info =>
            {
                // Reply layout: the suffixes joined by '|', a colon, then each slot as Value/Type
                // joined by '|'. A command with no suffix and no parameters answers ":".
                Listener.Entity.WriteToOutBuffer(string.Join("|", info.NumericSuffix) + ":" + string.Join("|", info.ParamInfo.Select(p => p.Value + "/" + p.Type)));
                return true;
            };
            // The FAIL handler returns false for 1 and otherwise unboxes null into bool, which
            // throws. It therefore covers both a handler that refuses and a handler that throws.
            Listener.Entity.AddCommands(new[]
            {
                new SCommand("TESTing[:SCALar][:TEMPerature]?", echo),
                new SCommand("[SOURce:]TESTing:ElECtricity:CHINfo#(1,2)? Current|Volt", echo),
                new SCommand("TESTing:CJC <QuoteStr>,Auto|Fixed,<Numeric>[,<UnquoStr>]", echo),
                new SCommand("TESTing:FEATures [0|1|ALL|HART,]<Boolean>", echo),
                new SCommand("TESTing:DELete TASK|RESult,<UnquoStr>", echo),
                new SCommand("TESTing:FAIL <Numerric>", info => info.ParamInfo[0].Value == "1" ? false : (bool)(object)null),
            });
            // Registers mv as a voltage unit worth 0.001 of v, so "10MV" reaches a handler as
            // 0.01.
            Listener.Entity.AddUnits(new[] { new SelreFen.Protocols.SCPI.ScpiListener.UnitInfo(SelreFen.Protocols.SCPI.ScpiListener.UnitType.VoltageUnit, "mv", "v", 0.001) });
        }

        [Fact]
        public void HeadersMatchLongAndShortFormsOptionalNodesAndSuffixes()
        {
            // Optional nodes and either spelling match in any case. A suffix takes the number
            // given, or 1 when it is left out, and a choice comes back in the pattern's spelling.
            Assert.Equal(":", ScpiDriver.Query("TEST?"));
            Assert.Equal(":", ScpiDriver.Query(":testing:scal:temperature?"));
            Assert.Equal("2:Current/Character", ScpiDriver.Query("SOUR:TEST:ELEC:CHIN2? current"));
            Assert.Equal("1:Volt/Character", ScpiDriver.Query("TESTING:ELECTRICITY:CHINFO? VOLT"));

            ScpiDriver.ClearErrors();
            // TESTI is neither the long nor the short form, and 3 is outside the suffix range 1 to
            // 2. Both give -113, queued in the order sent.
            Assert.Null(ScpiDriver.Query("TESTI?"));
            Assert.Null(ScpiDriver.Query("TEST:ELEC:CHIN3? Volt"));
            Assert.Equal("-113,\"Undefined header;TESTI?\"", Listener.Entity.GetNextError());
            Assert.StartsWith("-113,", Listener.Entity.GetNextError());
        }

        [Fact]
        public void ParametersFillEverySlotInThePatternsSpelling()
        {
            // A quoted string keeps its quotes and its inner comma, and a missing optional slot
            // appears as Empty. Spaces around a parameter are dropped but spaces inside an
            // unquoted string are kept, and the last unquoted string takes the rest of the line,
            // commas included.
            Assert.Equal(":\"K,x\"/String|Fixed/Character|0.01/Numeric|/Empty", ScpiDriver.Query("TEST:CJC \"K,x\",fixed,10MV"));
            Assert.Equal(":\"K\"/String|Auto/Character|-5/Numeric|a b/UnquotedString", ScpiDriver.Query("TEST:CJC \"K\", auto ,-5,a b"));
            Assert.Equal(":/Empty|1/Boolean", ScpiDriver.Query("TEST:FEAT 1"));
            Assert.Equal(":HART/Character|0/Boolean", ScpiDriver.Query("TEST:FEAT hart,0"));
            Assert.Equal(":RESult/Character|id1,id2/UnquotedString", ScpiDriver.Query("TEST:DEL RES,id1,id2"));

            ScpiDriver.ClearErrors();
            // 2 is not a Boolean, so -104 names the command together with its parameter.
            Assert.Null(ScpiDriver.Query("TEST:FEAT 2"));
            Assert.StartsWith("-104,\"Data type error;TEST:FEAT 2\"", Listener.Entity.GetNextError());
        }

        [Fact]
        public void CommandsOfOneLineAnswerTogetherAndFailuresAreQueued()
        {
            ScpiDriver.ClearErrors();
            // The replies of commands on one line are joined with ';'. When the handlers fail, the
            // line answers null and each failure queues its own -200: the refusal with the plain
            // text, the thrown one with more text after the command.
            Assert.Equal(":;:", ScpiDriver.Query("TEST?;TEST:SCAL?"));
            Assert.Null(ScpiDriver.Query("TEST:FAIL 1;TEST:FAIL 2"));
            Assert.Equal("-200,\"Execution error;TEST:FAIL 1\"", Listener.Entity.GetNextError());
            Assert.StartsWith("-200,\"Execution error;TEST:FAIL 2;", Listener.Entity.GetNextError());
            Assert.Equal("0,\"No error\"", Listener.Entity.GetNextError());
        }

        [Fact]
        public void ErrorQueryTraceAndForwardAnswerThroughTheListener()
        {
            ScpiDriver.ClearErrors();
            Assert.Null(ScpiDriver.Query("NOSUCH:HEADer 1"));
            // The -113 text carries only the header, not its parameter.
            Assert.Equal("-113,\"Undefined header;NOSUCH:HEADer\";0,\"No error\"", ScpiDriver.Query("SYST:ERR?;SYST:ERR:NEXT?"));

            // The trace records commands from TRAC:STAR up to and including TRAC:STOP. TRAC:CAT?
            // gives the count and then each quoted line, TRAC2? gives the second line, and an
            // index past the count is refused with -222.
            ScpiDriver.Query("TRAC:STAR");
            ScpiDriver.Query("TEST?");
            ScpiDriver.Query("TEST:FEAT 1");
            ScpiDriver.Query("TRAC:STOP");
            ScpiDriver.Query("TEST?");
            Assert.Equal("3,\"TEST?\",\"TEST:FEAT 1\",\"TRAC:STOP\"", ScpiDriver.Query("TRAC:CAT?"));
            Assert.Equal("\"TEST:FEAT 1\"", ScpiDriver.Query("TRAC2?"));
            Assert.Null(ScpiDriver.Query("TRAC9:DATA?"));
            Assert.StartsWith("-222,", Listener.Entity.GetNextError());

            // Lines of the form number:R or number:W are forwarded. 1:R:TEMP answers the block
            // temperature plus Offset1 with three decimals in the invariant culture, and a written
            // GAIN reads back.
            Stubs.Devices.DeviceSettings.Set("TemperatureModule", "Offset1", 0.5);
            Assert.Equal((Stubs.Devices.DeviceSimulator.BlockTemperature + 0.5).ToString("F3", System.Globalization.CultureInfo.InvariantCulture), ScpiDriver.Query("1:R:TEMP"));
            Assert.Equal("OK", ScpiDriver.Query("2:W:GAIN=3"));
            Assert.Equal("3", ScpiDriver.Query("2:R:GAIN"));
        }

        [Fact]
        public void ForwardedLineThatFailsIsQueuedAndTheListenerGoesOn()
        {
            ScpiDriver.ClearErrors();
            // A forwarded line that fails queues -200, and a later forwarded line still answers.
            Assert.Null(ScpiDriver.Query("300:R:TEMP"));
            Assert.StartsWith("-200,\"Execution error;300:R:TEMP;", Listener.Entity.GetNextError());
            Assert.NotNull(ScpiDriver.Query("1:R:TEMP"));
        }

        [Fact]
        public void LinesOnTheScpiPortAreAnsweredOnTheirConnection()
        {
            ScpiDriver.ClearErrors();
            // Port 0 lets the system pick a free loopback port, which is read back through
            // server.Port. The first line only queues an error and sends nothing, so the first
            // line read is the answer to the second line: both error queries joined with ';'.
            TcpServer server = new TcpServer(IPAddress.Loopback, 0, Listener.Entity.Execute);
            server.Start();
            using (TcpClient client = new TcpClient("127.0.0.1", server.Port))
            {
                StreamReader reader = new StreamReader(client.GetStream());
                new StreamWriter(client.GetStream()) { AutoFlush = true }.Write("NOSUCH\nSYST:ERR?;SYST:ERR?\n");
                Assert.Equal("-113,\"Undefined header;NOSUCH\";0,\"No error\"", reader.ReadLine());
            }
        }
    }
}
