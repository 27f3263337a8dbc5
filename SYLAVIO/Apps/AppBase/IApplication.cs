using System.Drawing;
using SelreFen.Application.Core;

namespace SYLAVIO.Apps.AppBase
{
    /// <summary>
    /// An application of the main window; SCPI reaches its stored data through it.
    /// </summary>
    public interface IApplication
    {
        string AppName { get; }

        Image AppImage { get; }

        bool Enable { get; }

        void Open();

        void FactoryRestore(Roles role);

        int GetDatasCount();

        string GetDataConfigInfo(int index);

        void DeleteData(string guid);
    }
}
