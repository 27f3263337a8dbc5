using SYLAVIO.Resources;
using Xunit;

namespace SYLAVIO.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsTheLanguageFileSoKeysGiveTheirTexts()
        {
            Program.Start();

            Assert.Equal("en-US", StringsManager.GetCurrentLanguage());
            Assert.Equal("Thermal Calculator", StringsManager.GetString("DRADETO_Applications_ThermalCalculator"));
            Assert.Equal("NoSuchKey", StringsManager.GetString("NoSuchKey"));
        }
    }
}
