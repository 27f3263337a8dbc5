/*
 * Internal enum that names a controller view layout: none, single or dual.
 */
using Localization;
using SYLAVIO.AttachedForm;
using SYLAVIO.Bridge;
using SYLAVIO.Conversion;
using SYLAVIO.Instrument.Calibrator;
using SYLAVIO.Instrument.Calibrator.Fluke714;
using SYLAVIO.Resources.Strings;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.Data;
using SYLAVIO.UI.Components.Labels;
using SYLAVIO.UI.Components.Settings;
using SYLAVIO.xdExceptionV2;
using System;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace SYLAVIO.UI.Base.Main.ControllerViews
{
    internal enum ControllerViewMode
    {
        /// <summary>
        /// None takes the default value 0, so an unset field reads as None. Single is 1 and Dual is
        /// 2.
        /// </summary>
        None,
        Single,
        Dual
    }
}
