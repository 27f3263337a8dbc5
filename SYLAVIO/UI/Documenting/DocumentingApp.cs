using System.Drawing;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Core.Settings;
using SYLAVIO.Resources;

namespace SYLAVIO.UI.Documenting
{
    /// <summary>
    /// The documenting application: the stored instruments, tasks and results.
    /// </summary>
    public class DocumentingApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Apps_Documenting"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.Documenting; }
        }

        public override bool Enable
        {
            get { return DRADETOHost.TASKEnable; }
        }

        public override void Open()
        {
            using (DocumentingForm form = new DocumentingForm())
            {
                form.ShowDialog();
            }
        }
    }
}
