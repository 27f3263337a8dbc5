using System;

namespace SYLAVIO.Core
{
    /// <summary>
    /// Unique ids for requests (e.g. a remote call's request id).
    /// </summary>
    public static class vGuid
    {
        /// <summary>
        /// A new id: 32 hex digits.
        /// </summary>
        public static string New()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
