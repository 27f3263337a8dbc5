/*
 * Provides a launchable app entry for water triple point realization. Open saves the controller's
 * temperature reference state and forces a new one, then loads the realization config. It compares
 * the controller's setpoint limits, converted to Celsius, with the config thresholds. If the
 * limits fit, it shows the realization form modally. The saved reference is restored on both the
 * refusal path and the normal path.
 */
using System;
using System.Text;
using System.Drawing;

using SYLAVIO.Resources;
using SYLAVIO.Core.Module;
using SYLAVIO.Apps.AppBase;
using System.Windows;
using SYLAVIO.UI.Components;
using System.Windows.Forms;
using SYLAVIO.Module.Controller;
using SelreFen.Application.Core;
using System.Runtime.Remoting.Messaging;
using SelreFen.SensorLib;

namespace SYLAVIO.Apps.TPWRealization
{
    public class TPWRealizationApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_APP_TWPRealization"); }
        }
        public override Image AppImage
        {
            get { return ImagesManager.TWPRealization; }
        }

        /// <summary>
        /// 打开水三点复现功能
        /// </summary>
        public override void Open()
        {
            // Capture the current reference and auto external source flag before forcing, so both
            // exit paths can restore them.
            TemperatureReference tempReference = Controller.Entity.TempReference;
            bool isExtRef = ControlConfigSettings.IsAutoExtRefSource;
            Controller.Entity.SetControlTemperatureReferenceIntForce();

            // The config must be initialized first because the range check below reads its
            // thresholds.
            TWPRealization.Entity.Config.InitializeConfig();

            // Refuse when the lower setpoint sits above the supercool maintaining temperature or
            // the upper setpoint sits below the auto melt temperature; conversion puts both sides
            // in Celsius.
            if (Unit.Convert(Controller.Entity.SetpointLower, Controller.Entity.TemperatureUnit, TemperatureUnit.C) > TWPRealization.Entity.Config.SuperCoolMaintainingTem
                || Unit.Convert(Controller.Entity.SetpointUpper, Controller.Entity.TemperatureUnit, TemperatureUnit.C) < TWPRealization.Entity.Config.AutoMeltTem)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_APP_TWPRealization_OutRangePrompt")
                    , StringsManager.GetString("DRADETO_APP_TWPRealization")
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Information);
                // Restore here as well, since this early return skips the restore at the end.
                Controller.Entity.RecoverControlTemperatureReference(isExtRef, tempReference);
                return;
            }

            // The form is disposed once the modal dialog closes.
            using (TPWRealizationForm form = new TPWRealizationForm())
            {
                form.ShowDialog();
            }

            Controller.Entity.RecoverControlTemperatureReference(isExtRef, tempReference);
        }

        public override bool Enable
        {
            get
            {
                // The range must strictly span 0 °C: LRV -10 and URV 100 enables the app; LRV 0 or
                // 5 disables it.
                return (Unit.Convert(Controller.Entity.LRV, Controller.Entity.TemperatureUnit, TemperatureUnit.C) < 0
                    && Unit.Convert(Controller.Entity.URV, Controller.Entity.TemperatureUnit, TemperatureUnit.C) > 0) ;
            }
        }
    }
}
