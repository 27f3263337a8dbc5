/*
 * Flag enum that selects sensor types to check, one bit per type.
 */
using SYLAVIO.SYLAVIOBase;
using SYLAVIO.Resources.Strings;
using System;
using System.Windows.Forms;
using SelreFen.Conversion;

namespace SYLAVIO.UI.Base.Sensors
{
    [Flags]
    public enum SensorsCheck
    {
        None = 0x00,
        RTDs = 0x01,
        SPRTs = 0x02,
        CVDs = 0x04,
        NTCs = 0x08,
        Smart = 0x10,
        StandardTCs = 0x20,

        /// <summary>
        /// 0xFF sets eight bits, which covers every named sensor bit.
        /// </summary>
        All = 0xFF,
    }
}
