using System.Globalization;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Finds the units the program knows.
    /// </summary>
    public static class Units
    {
        /// <summary>
        /// The unit with this id, or null.
        /// </summary>
        public static Unit GetUnitById(int id)
        {
            return Unit.ParseText(id.ToString(CultureInfo.InvariantCulture));
        }
    }
}
