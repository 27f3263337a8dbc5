/*
 * Lists the stages a water triple point realization run moves through, from Ready and self check
 * through cooling, freezing and melting to maintaining.
 */
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;

using SYLAVIO.Core.Module;
using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;

using SelreFen.Application.Core;
using SelreFen.SensorLib;

namespace SYLAVIO.Apps.TPWRealization
{
    public enum TWPTestStatus
    {
        Ready,
        SlefCheck,
        Cooling,
        Freezing,
        TPWRealization,
        TPWMaintainPrepare,
        MeltStart,
        MeltTargetArrived,
        TPWMaintain

    }
}
