/*
 * Flag enum that chooses which electricity displays a step test shows. Members combine by bitwise
 * OR: A is bit 0, B is bit 1 and the reference is bit 2, so each combined member is the union of
 * its single members and can be tested with HasFlag.
 */
using Localization;
using SYLAVIO.Conversion.Electric;
using SYLAVIO.Instrument;
using SYLAVIO.Procedure;
using SYLAVIO.Resources.Strings;
using SYLAVIO.SYLAVIOBase;
using SYLAVIO.UI.Base.Block;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.Chart;
using SYLAVIO.UI.Components.Controls;
using SYLAVIO.UI.Components.Controls.Graph;
using SYLAVIO.UI.Components.Data;
using SYLAVIO.XD.CMCCalulate;
using System;
using System.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.OS;

namespace SYLAVIO.UI.Base.Application.StepTest
{
    [Flags]
    public enum ElectricityDisplayViewMode
    {
        None = 0,
        SingleA = 1,
        SingleB = (1 << 1),
        AWithB = SingleA | SingleB,
        SingleRef = (1 << 2),
        AWithRef = SingleA | SingleRef,
        BWithRef = SingleB | SingleRef,
        /// <summary>
        /// Three is 7, with all three bits set.
        /// </summary>
        Three = AWithB | SingleRef,
    }
}
