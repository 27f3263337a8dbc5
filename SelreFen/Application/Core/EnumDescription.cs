using System;
using System.ComponentModel;
using System.Reflection;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// The text key of an enum value: its [Description], else its name.
    /// </summary>
    public static class EnumDescription
    {
        public static string GetEnumDescription(this Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            DescriptionAttribute description = field != null ? (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) : null;
            return description != null ? description.Description : name;
        }
    }
}
