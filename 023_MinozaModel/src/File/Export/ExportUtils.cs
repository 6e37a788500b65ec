/*
 * Turns a unit into the short label used in export text.
 */
using BaseUtil.Net.Unit;

namespace Minoza.Model.File.Export
{
    public static class ExportUtils
    {
        public static string GetUnitText(UnitType unit)
        {
            switch (unit)
            {
                case UnitType.Millimeter:
                    return "mm";

                case UnitType.Inch:
                    return "in";

                case UnitType.Degree:
                    return "Deg";

                case UnitType.Vpa:
                    return "VPA";
            }

            // Any unit other than the four handled yields an empty string, not an exception.
            return "";
        }
    }
}
