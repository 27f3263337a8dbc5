/*
 * Flag enum for electricity view layouts whose values combine by bitwise OR.
 */
using SYLAVIO.Bridge;
using SYLAVIO.Conversion.Electric;
using SYLAVIO.Instrument.Calibrator;
using SYLAVIO.Instrument.Device;
using SYLAVIO.UI.Base.Main.ControllerViews;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.Data;
using SYLAVIO.UI.Components.Labels;
using SYLAVIO.UI.Components.Settings;
using System;
using System.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using Localization;
using SYLAVIO.Resources.Strings;
using SYLAVIO.UI.Components.SYLAVIOSetting;

namespace SYLAVIO.UI.Base.Main.ElectricityViews
{
    [Flags]
    public enum ElectricityViewMode
    {
        None = 0,
        SingleA = 1,
        SingleB = (1 << 1),
        /// <summary>
        /// Dual is 3, with both the A and B bits set.
        /// </summary>
        Dual = SingleA | SingleB,
        /// <summary>
        /// Combine is 8 and HART is 16. Value 4 has no name, so neither bit overlaps A or B.
        /// </summary>
        Combine = (1 << 3),
        HART = (1 << 4),
    }
}
