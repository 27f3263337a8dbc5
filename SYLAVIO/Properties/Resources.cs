using System.Drawing;

namespace SYLAVIO.Properties
{
    /// <summary>
    /// The button images of the log and e-mail screens. The art is not part of this source, so
    /// each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Image OK
        {
            get { return new Bitmap(32, 32); }
        }

        internal static Image X
        {
            get { return new Bitmap(32, 32); }
        }
    }
}
