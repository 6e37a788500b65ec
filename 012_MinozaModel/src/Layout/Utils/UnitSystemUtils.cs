using Minoza.Model.Display;

namespace Minoza.Model.Layout.Utils
{
    /// <summary>
    /// Utility class to manipulate values from UnitSystem parameters 
    /// </summary>
    public static class UnitSystemUtils
    {
        /// <summary>
        /// Get the correct meter to display unit factor
        /// </summary>
        /// <param name="unitSystem">The desired unit system</param>
        /// <returns>The meter to display units factor (based on <see cref="UnitSystem"/>)</returns>
        public static double GetMeterToDisplayUnitFactor(UnitSystem unitSystem)
        {
            if (unitSystem == UnitSystem.Metric)
            {
                // Metres are shown as millimetres in metric and as inches otherwise: 1 m equals
                // about 39.3701 in.
                return 1000.0;
            }
            else
            {
                return 39.3701;
            }
        }

        /// <summary>
        /// Get the correct millimeter to display unit factor
        /// </summary>
        /// <param name="unitSystem">The desired unit system</param>
        /// <returns>The millimeter to display units factor (based on <see cref="UnitSystem"/>)</returns>
        public static double GetMillimeterToDisplayUnitFactor(UnitSystem unitSystem)
        {
            if (unitSystem == UnitSystem.Metric)
            {
                // 1 mm equals about 0.0393701 in. Every non-metric system is treated as imperial.
                return 1.0;
            }
            else
            {
                return 0.0393701;
            }
        }
    }
}
