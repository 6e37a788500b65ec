/*
 * Describes a segment by two points, an optional center, radius and circle flag, and compares
 * segments field by field. Equality first rejects any field set on one side but unset on the
 * other, then checks each field present on both, points through SetupPoint.Equals and the radius
 * through approximate comparison.
 */
using BaseUtil.Net.Math;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class SetupSegment : IEquatable<SetupSegment>
    {
        /// <summary>
        /// Null or a different runtime type gives false and the same reference gives true;
        /// otherwise segments are equal only when they set the same fields and those fields match.
        /// Example: two segments with equal points and Radius null on both are equal, while Radius
        /// 5.0 against null is not.
        /// </summary>
        public bool Equals(SetupSegment other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            // These paired checks catch a field set on only one side, so the final expression only
            // needs to test this side for null.
            if (FirstPoint == null && other.FirstPoint != null)
            {
                return false;
            }

            if (other.FirstPoint == null && FirstPoint != null)
            {
                return false;
            }

            if (SecondPoint == null && other.SecondPoint != null)
            {
                return false;
            }

            if (other.SecondPoint == null && SecondPoint != null)
            {
                return false;
            }

            if (Center == null && other.Center != null)
            {
                return false;
            }

            if (other.Center == null && Center != null)
            {
                return false;
            }

            // For a nullable double, HasValue and a comparison with null mean the same thing, so
            // mixing the two forms here changes nothing.
            if (!Radius.HasValue && other.Radius != null)
            {
                return false;
            }

            if (!other.Radius.HasValue && Radius != null)
            {
                return false;
            }

            if (!IsCircle.HasValue && other.IsCircle.HasValue)
            {
                return false;
            }

            if (!other.IsCircle.HasValue && IsCircle.HasValue)
            {
                return false;
            }

            // After the checks above, a field null on this side is null on both and counts as
            // equal; the IsCircle values are then both set, so == compares their booleans.
            return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center == null || Center.Equals(other.Center)) &&
                   (!Radius.HasValue || Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                   (!IsCircle.HasValue || (IsCircle == other.IsCircle));
        }

        /// <summary>
        /// Either end point may be null, which Equals treats as matching only another null.
        /// </summary>
        public SetupPoint FirstPoint;
        public SetupPoint SecondPoint;
        /// <summary>
        /// Center, Radius and IsCircle are optional, and Equals compares each on its own, so a
        /// segment may carry a center without a radius.
        /// </summary>
        public SetupPoint Center;
        public double? Radius;
        public bool? IsCircle;
    }
}
