/*
 * Declares a callback carrying a show flag, captcha text and timeout.
 */
namespace SYLAVIO.SCPI
{
    public delegate void CaptchaBoxEventHandler(bool show, string captcha, int timeout);
}
