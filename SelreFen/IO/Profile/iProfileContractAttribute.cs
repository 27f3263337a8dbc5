using System;

namespace SelreFen.IO.Profile
{
    /// <summary>
    /// Marks a class whose settings are kept in a profile.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class iProfileContractAttribute : Attribute
    {
    }
}
