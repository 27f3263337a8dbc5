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

        /// <summary>
        /// The keys typed into the e-mail screen's sender and SMTP boxes that the boxes keep.
        /// </summary>
        [Fact]
        public void TheSenderAndServerBoxesKeepDigitsHyphensAndUnderscores()
        {
            using (Form email = new frmEmail())
            {
                Assert.Equal("j_doe-2@mail1.com", Typed(FormDriver.Field<TextBox>(email, "txtRemetente"), "j_doe-2@mail1.com"));
                Assert.Equal("smtp-2.mail.com", Typed(FormDriver.Field<TextBox>(email, "txtSMTP"), "smtp-2.mail.com"));
                Assert.Equal("192.168.0.1", Typed(FormDriver.Field<TextBox>(email, "txtSMTP"), "192.168.0.1"));
            }
        }

        private static string Typed(TextBox box, string keys)
        {
            string kept = "";
            foreach (char key in keys)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(key);
                FormDriver.Raise(box, "OnKeyPress", e);
                if (!e.Handled)
                    kept += key;
            }
            return kept;
        }
    }
}
