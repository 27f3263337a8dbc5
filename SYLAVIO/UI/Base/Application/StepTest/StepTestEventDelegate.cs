/*
 * Callback signatures that report a boolean scale or attached state change to subscribers.
 */
namespace SYLAVIO.UI.Base.Application.StepTest
{
    public delegate void CH1ScaleChangedHandler(bool isScaled);
    public delegate void CH2ScaleChangedHandler(bool isScaled);
    public delegate void AppElectricChannelsAttachedChangedHandler(bool isAttached);
}
