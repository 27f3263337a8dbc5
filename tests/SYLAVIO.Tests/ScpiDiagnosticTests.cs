/*
 * Checks the diagnostic SCPI commands that write the host profile: the identity ends up in
 * DRADETOHost.SerialNumber, DIAG:HOST reads and writes a named profile field, and DIAG:RANG sets
 * the controller range.
 */
using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Controller;
using Xunit;
using Listener = SelreFen.Protocols.SCPI.SCPICommandRegister.ScpiListener;

namespace SYLAVIO.Tests
{
    public class ScpiDiagnosticTests
    {

        [Fact]
        public void IdentityAndHostProfileAreKeptAndReadBack()
        {
            ScpiDriver.ClearErrors();
            ScpiDriver.Query("DIAG:IDN SN123");
            Assert.Equal("SN123", ScpiDriver.Query("DIAG:IDN?"));
            Assert.Equal("SN123", DRADETOHost.SerialNumber);

            ScpiDriver.Query("DIAG:HOST TASKEnable,0");
            // The field name matches regardless of case, and the reply is the value as text. An
            // unknown field gives 272.
            Assert.Equal("False", ScpiDriver.Query("DIAG:HOST? taskenable"));
            ScpiDriver.Query("DIAG:HOST TASKEnable,1");
            Assert.True(DRADETOHost.TASKEnable);
            Assert.Null(ScpiDriver.Query("DIAG:HOST? NoSuchField"));
            Assert.StartsWith("272,", Listener.Entity.GetNextError());
        }

        [Fact]
        public void TheRangeIsTheControllersAndABadOneIsRefused()
        {
            try
            {
                ScpiDriver.ClearErrors();
                // The range is sent in "F" and kept converted: (14 − 32) × 5/9 = −10 and (212 −
                // 32) × 5/9 = 100. A lower value above the upper gives 210. RangeLRV and RangeURV
                // are emptied in finally so that later tests see no stored range.
                ScpiDriver.Query("DIAG:RANG 14,212,\"F\"");
                Assert.Equal(-10, Controller.Entity.LRV, 6);
                Assert.Equal(100, Controller.Entity.URV, 6);
                Assert.Null(ScpiDriver.Query("DIAG:RANG 50,20,1"));
                Assert.StartsWith("210,", Listener.Entity.GetNextError());
            }
            finally
            {
                DRADETOHost.Set("RangeLRV", string.Empty);
                DRADETOHost.Set("RangeURV", string.Empty);
            }
        }
    }
}
