/*
 * Extension methods sort a file extension string, leading dot included, into dual probe, dual
 * wedge or single matrix probe formats by exact, case-sensitive comparison. A null string yields
 * false.
 */
using System.Xml.Linq;

namespace Minoza.Model.Probe.Persistence
{
    public static class Extensions
    {
        public static bool IsDualProbeExtension(this string extension)
        {
            return extension == ".xpdpv3" || extension == ".xpdpv2";
        }

        public static bool IsDualWedgeExtension(this string extension)
        {
            return extension == ".xpdwv2" || extension == ".xpdw";
        }

        public static bool IsSingleMatrixProbeExtension(this string extension)
        {
            return extension == ".xpmp";
        }
    }
}
