/*
 * Returns the fixed 2330 m/s Rexolite velocity converted into the unit the caller asks for.
 */
using BaseUtil.Net.Unit;


namespace Minoza.Model
{
    public static class Velocities
    {
        private const double Rexolite = 2330; // In m/s

        public static double GetRexoliteVelocity(UnitType unit)
        {
            return UnitUtils.Convert(Rexolite, UnitType.MeterPerSecond, unit);
        }
    }
}
