/*
 * Declares the two kinds a channel can be set to, RTD and TC.
 */
using Localization;
using Microsoft.Win32;
using SYLAVIO.Bridge;
using SYLAVIO.Communication;
using SYLAVIO.Conversion;
using SYLAVIO.Conversion.Electric;
using SYLAVIO.Instrument.Calibrator;
using SYLAVIO.Instrument.Calibrator.Fluke714;
using SYLAVIO.Instrument.Device;
using SYLAVIO.Instrument.Sensor;
using SYLAVIO.Instrument.Sensor.Base;
using SYLAVIO.OS;
using SYLAVIO.OS.Communication.Protocol;
using SYLAVIO.Procedure;
using SYLAVIO.SYLAVIOBase;
using SYLAVIO.Resources.Strings;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.Controls;
using SYLAVIO.UI.Components.Data;
using SYLAVIO.UI.Components.Device;
using SYLAVIO.UI.Components.Labels;
using SYLAVIO.UI.Components.Settings;
using SYLAVIO.UI.Settings.SettingConfigValues;
using SYLAVIO.UI.SYLAVIOMessageBox;
using System;
using System.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using EventHandler = System.EventHandler;
using SelreFen.Application.Core;
using DRADETO.FieldBus.HART.Controller;

namespace SYLAVIO.UI.Base.Block
{
    /// <summary>
    /// RTD maps to zero, so it is the default value of an unassigned ChannelType.
    /// </summary>
    internal enum ChannelType
    {
        /// <summary>
        /// Neither member has an explicit value, so TC is 1. Inserting a member before TC would
        /// change the number behind TC in any code that stores the value or compares it as an int.
        /// </summary>
        RTD,
        TC
    }
}
