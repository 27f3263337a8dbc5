/*
 * Gives applications defaults for the IApplication members beyond name, image and Open: enabled,
 * no factory restore, zero records, empty config text and a delete that does nothing.
 */
using System.Drawing;
using SelreFen.Application.Core;

namespace SYLAVIO.Apps.AppBase
{
    /// <summary>
    /// Base of the applications: an app without stored data keeps the defaults.
    /// </summary>
    public abstract class ApplicationBase : IApplication
    {
        public abstract string AppName { get; }

        public abstract Image AppImage { get; }

        public virtual bool Enable { get { return true; } }

        public abstract void Open();

        public virtual void FactoryRestore(Roles role)
        {
        }

        /// <summary>
        /// With GetDataConfigInfo, a caller walks the records by index from 0 to the count minus
        /// one.
        /// </summary>
        public virtual int GetDatasCount()
        {
            return 0;
        }

        public virtual string GetDataConfigInfo(int index)
        {
            return string.Empty;
        }

        public virtual void DeleteData(string guid)
        {
        }
    }
}
