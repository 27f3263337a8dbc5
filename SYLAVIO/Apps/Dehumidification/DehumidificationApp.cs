/*
 * Registers the dehumidification screen with the application framework, giving it a localized name
 * and the maintenance image, showing it as a modal dialog, and resetting its stored settings on
 * factory restore.
 */
using System.Drawing;

using SYLAVIO.Apps.AppBase;
using SYLAVIO.Resources;
using SYLAVIO.UI.Base;

using SelreFen.Application.Core;

namespace SYLAVIO.Apps.Dehumidification
{
    public class DehumidificationApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Applications_Dehumidification"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.Maintenance; }
        }
        
        public override void Open()
        {
            // ShowDialog blocks until the form closes, and the using block then disposes it.
            using (DehumidificationForm form = new DehumidificationForm(1))
            {
                form.ShowDialog();
            }
        }
        
        /// <summary>
        /// The role argument is ignored, so every role resets the same settings.
        /// </summary>
        public override void FactoryRestore(Roles role)
        {
            DehumidificationSettings.FactoryRestore();
        }
    }
}
