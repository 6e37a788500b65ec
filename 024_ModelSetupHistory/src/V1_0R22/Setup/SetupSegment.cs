/*
 * Describes one segment by optional first and second points, an optional center, an optional
 * radius and an optional circle flag, and compares segments by value. Because it implements
 * IEquatable<SetupSegment>, the default equality comparer behind SequenceEqual in
 * CustomWeldOverlaySetup calls this Equals for each pair of segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R22.Setup
{
    using ModelSetupHistory.V1_0R22.Setup.Enums;

    public class SetupSegment : IEquatable<SetupSegment>
    {
        public SetupPoint FirstPoint;
        public SetupPoint SecondPoint;
        public SetupPoint Center;
        public double? Radius;
        public bool? IsCircle;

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
            // Demands the same runtime type on both sides. The test is symmetric, so a derived
            // segment never equals a base one in either direction.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // Each optional member must be present on both sides or absent on both. Any mismatch
            // in presence makes the segments unequal.
            if (FirstPoint == null && other.FirstPoint != null)
                return false;

            if (other.FirstPoint == null && FirstPoint != null)
                return false;

            if (SecondPoint == null && other.SecondPoint != null)
                return false;

            if (other.SecondPoint == null && SecondPoint != null)
                return false;

            if (Center == null && other.Center != null)
                return false;

            if (other.Center == null && Center != null)
                return false;

            if (!Radius.HasValue && other.Radius != null)
                return false;

            if (other.Radius == null && Radius.HasValue)
                return false;

            if (!IsCircle.HasValue && other.IsCircle != null)
                return false;

            if (other.IsCircle == null && IsCircle.HasValue)
                return false;

            // Presence already matches here, so only the members set on this side need comparing:
            // points by SetupPoint.Equals, and Radius and IsCircle by lifted ==. For example,
            // Radius 2.5 against 2.5 passes, while 2.5 against null was already rejected above.
            return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center == null || Center.Equals(other.Center)) &&
                   (Radius == null || Radius == other.Radius) &&
                   (IsCircle == null || IsCircle == other.IsCircle);
        }
    }
}
