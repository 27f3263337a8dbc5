/*
 * Makes the thermal calculator available as an application. It supplies the localized name and
 * icon, opens the calculator form as a modal dialog, and on factory restore resets the stored
 * sensor choice to a default.
 */
using System.Drawing;
using SYLAVIO.Resources;
using SYLAVIO.Resources.Strings;
using SYLAVIO.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.Apps.AppBase;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.PRTS;
using SelreFen.Formulae.Temperature;
using SYLAVIO.Core;
using SYLAVIO.Core.Eventing;
using SYLAVIO.Core.Module;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.TCS;

namespace SYLAVIO.Apps.ThermalCalculator
{
    public class ThermalCalculatorApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("DRADETO_Applications_ThermalCalculator"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.ThermalCalculator; }
        }

        public override void Open()
        {
			// The using block disposes the form once ShowDialog returns.
			using (ThermalCalculatorForm settingsForm = new ThermalCalculatorForm())
			{
				settingsForm.ShowDialog();
			}
        }

        public override void FactoryRestore(Roles role)
        {
			// Resets iSensorType to 1 and the sensor name to the Pt100_385 RTD, whatever role is
			// passed in.
			ThermalSettings.iSensorType = 1;
            ThermalSettings.SensorName = RTD.Pt100_385.Name;
        }
    }
}
