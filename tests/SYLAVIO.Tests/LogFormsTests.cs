using System.Windows.Forms;
using Xunit;

namespace SYLAVIO.Tests
{
    public class LogFormsTests
    {
        /// <summary>
        /// Nothing in the program opens these screens and their database can't be reached under Mono, so
        /// this is the one place their designer code runs: the resx icons and the button images load.
        /// </summary>
        [Fact]
        public void TheLogAndEmailScreensAreBuiltWithTheirIconsAndImages()
        {
            using (Form log = new frmLog())
            using (Form email = new frmEmail())
            {
                Assert.NotNull(FormDriver.Field<Button>(log, "btnCancel").Image);
                Assert.NotNull(FormDriver.Field<Button>(email, "btnOK").Image);
            }
        }
    }
}
