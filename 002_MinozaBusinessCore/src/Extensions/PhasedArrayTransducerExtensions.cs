using Minoza.BusinessCore.PhasedArray;

namespace Minoza.BusinessCore.Extensions
{
    /// <summary>
    /// Transducer extension methods
    /// </summary>
    internal static class PhasedArrayTransducerExtensions
    {
        /// <summary>
        /// Calculate the minimal wedge primary offset
        /// </summary>
        /// <param name="transducer">transducer being loaded</param>
        /// <returns>the minimal wedge primary offset</returns>
        public static double CalculateMinimalWedgePrimaryOffset(this IPhasedArrayTransducer transducer)
        {
            // The smallest primary offset is the transducer's primary reference point, so the
            // first element cannot sit closer than that to the wedge edge.
            return transducer.PrimaryAxis.ReferencePoint;
        }

        /// <summary>
        /// Calculate the minimal wedge length
        /// </summary>
        /// <param name="transducer">transducer being loaded</param>
        /// <returns>the minimal wedge length</returns>
        public static double CalculateMinimalWedgeLength(this IPhasedArrayTransducer transducer)
        {
            // The wedge must be at least as long as the casing along the primary axis.
            return transducer.PrimaryAxis.CasingLength;
        }

        /// <summary>
        /// Calculate the minimal wedge width
        /// </summary>
        /// <param name="transducer">transducer being loaded</param>
        /// <returns>the minimal wedge width</returns>
        public static double CalculateMinimalWedgeWidth(this IPhasedArrayTransducer transducer)
        {
            // The wedge width is bounded by the casing length along the secondary axis.
            return transducer.SecondaryAxis.CasingLength;
        }

    }
}
