/*
 * Computes phased-array wedge geometry from a wedge's length, width, height, angle in degrees and
 * primary and tertiary offsets. The transducer surface length is the sum of two legs: the distance
 * from the back of the wedge to the first element, and the distance from that element to the top
 * of the wedge. The inverse helpers take a wanted surface length, derive the minimum height and
 * length it needs, and then combine these with the current size through Max. Dual-wedge overloads
 * repeat the single-wedge formulas, but only for the read-only calculations.
 */
using Minoza.BusinessCore.PhasedArray;
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Extensions
{
    /// <summary>
    /// Wedge extension methods
    /// </summary>
    internal static class PhasedArrayWedgeExtensions
    {
        /// <summary>
        /// Gets primary offset of wedge
        /// </summary>
        /// <param name="wedge">The wedge to get the primary offset</param>
        /// <returns>primary offset of wedge</returns>
        public static double CalculatePrimaryOffsetFromBackOfWedge(this IPhasedArrayWedge wedge)
        {
            // The primary offset is added to the length; for example, a length of 30 and a primary
            // offset of -10 give 20 from the back.
            return wedge.Length + wedge.Offset.Primary;
        }
        /// <summary>
        /// The dual-wedge overload uses the same formula as the single wedge.
        /// </summary>
        public static double CalculatePrimaryOffsetFromBackOfWedge(this IPhasedArrayDualWedge dualWedge)
        {
            return dualWedge.Length + dualWedge.Offset.Primary;
        }

        /// <summary>
        /// Gets the distance between back of wedge to center of first element
        /// </summary>
        /// <param name="wedge">The wedge to get distance from</param>
        /// <returns>The distance between back of wedge to center of first element</returns>
        public static double CalculateDistanceFromBackOfWedgeToMiddleOfFirstElementOnTransducerSurface(this IPhasedArrayWedge wedge)
        {
            // The angle is converted from degrees to radians before the cosine is taken.
            double cosAngle = Math.Cos(AngleConversion.ConvertDegreesToRadians(wedge.Angle));
            // The back offset is projected onto the sloped surface: 20 at a 60° angle (cos 0.5)
            // gives 40.
            double distance = wedge.CalculatePrimaryOffsetFromBackOfWedge() / cosAngle;
            return distance;
        }
        public static double CalculateDistanceFromBackOfWedgeToMiddleOfFirstElementOnTransducerSurface(this IPhasedArrayDualWedge dualWedge)
        {
            double cosAngle = Math.Cos(AngleConversion.ConvertDegreesToRadians(dualWedge.Angle));
            double distance = dualWedge.CalculatePrimaryOffsetFromBackOfWedge() / cosAngle;
            return distance;
        }
        public static double CalculateDistanceFromMiddleOfFirstElementToTopOfTheWedge(this IPhasedArrayWedge wedge)
        {
            // With a zero angle the sine would be zero, so the flat case returns the negated
            // primary offset instead of dividing.
            if (Comparison.AreApproximatelyEqual(0, wedge.Angle))
            {
                return -wedge.Offset.Primary;
            }

            // The height left above the element is turned into a distance along the slope: a
            // height of 20 and a tertiary offset of 5 at 30° give 15 / 0.5 = 30.
            double tertiaryOffset = wedge.Height - wedge.Offset.Tertiary;
            double sinAngle = Math.Sin(AngleConversion.ConvertDegreesToRadians(wedge.Angle));
            double distance = tertiaryOffset / sinAngle;
            return distance;
        }
        public static double CalculateDistanceFromMiddleOfFirstElementToTopOfTheWedge(this IPhasedArrayDualWedge dualWedge)
        {
            if (Comparison.AreApproximatelyEqual(0, dualWedge.Angle))
            {
                return -dualWedge.Offset.Primary;
            }

            double tertiaryOffset = dualWedge.Height - dualWedge.Offset.Tertiary;
            double sinAngle = Math.Sin(AngleConversion.ConvertDegreesToRadians(dualWedge.Angle));
            double distance = tertiaryOffset / sinAngle;
            return distance;
        }

        public static double CalculateTransducerSurfaceLength(this IPhasedArrayWedge wedge)
        {
            double lengthToTransducerSurface = wedge.CalculateDistanceFromBackOfWedgeToMiddleOfFirstElementOnTransducerSurface();
            double lengthOnSurface = wedge.CalculateDistanceFromMiddleOfFirstElementToTopOfTheWedge();
            // Adding the two legs gives the full sloped surface length; 40 + 30 = 70 in the
            // examples above.
            return lengthToTransducerSurface + lengthOnSurface;
        }
        public static double CalculateTransducerSurfaceLength(this IPhasedArrayDualWedge dualWedge)
        {
            double lengthToTransducerSurface = dualWedge.CalculateDistanceFromBackOfWedgeToMiddleOfFirstElementOnTransducerSurface();
            double lengthOnSurface = dualWedge.CalculateDistanceFromMiddleOfFirstElementToTopOfTheWedge();
            return lengthToTransducerSurface + lengthOnSurface;
        }

        public static double CalculateMinimumHeightForTransducerSurfaceLength(this IPhasedArrayWedge wedge, double transducerSurfaceLength)
        {
            double lengthToTransducerSurface = wedge.CalculateDistanceFromBackOfWedgeToMiddleOfFirstElementOnTransducerSurface();
            // This reverses the top-leg formula: with a first leg of 40, a surface of 70 leaves
            // 30, which at 30° gives 15 of rise, plus a tertiary offset of 5 for a height of 20.
            double lengthOnSurface = transducerSurfaceLength - lengthToTransducerSurface;
            double sinAngle = Math.Sin(AngleConversion.ConvertDegreesToRadians(wedge.Angle));
            return (lengthOnSurface * sinAngle) + wedge.Offset.Tertiary;
        }

        public static double CalculateMinimumLengthForTransducerSurfaceLength(this IPhasedArrayWedge wedge, double transducerSurfaceLength)
        {
            double cosAngle = Math.Cos(AngleConversion.ConvertDegreesToRadians(wedge.Angle));
            // The result is the horizontal projection of the whole surface length; 40 at 60° gives
            // 20.
            return transducerSurfaceLength * cosAngle;
        }

        public static Tuple<double, double> CalculateWedgeLengthAndHeightFromTransducerSurfaceLength(this IPhasedArrayWedge wedge, double transducerSurfaceLength)
        {
            double minimumHeight = wedge.CalculateMinimumHeightForTransducerSurfaceLength(transducerSurfaceLength);
            double minimumLength = wedge.CalculateMinimumLengthForTransducerSurfaceLength(transducerSurfaceLength);
            // Max keeps the current size when it is already large enough, so the returned size can
            // only grow.
            double length = Math.Max(wedge.Length, minimumLength);
            double height = Math.Max(wedge.Height, minimumHeight);
            return Tuple.Create(length, height);
        }

        public static double CalculateTransducerSurfaceWidth(this IPhasedArrayWedge wedge)
        {
            // The surface width is taken as the wedge width, unchanged.
            return wedge.Width;
        }

        public static double CalculateTransducerSurfaceWidth(this IPhasedArrayDualWedge dualWedge)
        {
            return dualWedge.Width;
        }

        public static double CalculateWedgeWidthFromTransducerSurfaceWidth(this IPhasedArrayWedge wedge, double transducerSurfaceWidth)
        {
            // The width grows only when the transducer surface is wider than the wedge.
            return Math.Max(wedge.Width, transducerSurfaceWidth);
        }

        public static bool HasInvalidWedge(this IPhasedArrayWedge wedge)
        {
            if (wedge == null)
            {
                // A null wedge counts as invalid, so callers need no separate null check.
                return true;
            }

            if (wedge.Model.Equals("Contact"))
            {
                return true;
            }

            // Apart from the "Contact" model, a wedge whose height and angle are both
            // approximately zero is also reported as invalid.
            return Comparison.AreApproximatelyEqual(wedge.Height, 0) && Comparison.AreApproximatelyEqual(wedge.Angle, 0);
        }
    }
}
