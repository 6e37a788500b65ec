/*
 * Describes a custom weld overlay shape: a width and thickness, an array of segments built from
 * points, and scale, translation and rotation values. Equality cascades downward. The overlay
 * compares its doubles approximately and its vectors and segments through their own Equals. Each
 * segment compares its points, optional center, radius and circle flag, and points and vectors
 * compare coordinates through Comparison.AreApproximatelyEqual. Clone makes a new overlay and a
 * new segment array, but the segments and vectors inside are the same objects as in the original.
 */
using BaseUtil.Net.Math;
using System;

namespace Minoza.Model.Setup
{
    /// <summary>
    /// SetupPoint only adds an Equals(SetupPoint) overload. Equals(object) and GetHashCode keep
    /// their reference-based defaults, so only callers typed as SetupPoint get coordinate
    /// comparison.
    /// </summary>
    public class SetupPoint
    {
        public bool Equals(SetupPoint other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Exact runtime types must match, so a derived-type point never equals a plain one.
            if (other.GetType() != GetType())
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(X, other.X) && Comparison.AreApproximatelyEqual(Y, other.Y);
        }

        public double X;
        public double Y;
    }

    /// <summary>
    /// SetupVector compares X, Y and Z approximately, and it does not override Equals(object) or
    /// GetHashCode.
    /// </summary>
    public class SetupVector : IEquatable<SetupVector>
    {
        #region IEquatable<SetupVector>

        public bool Equals(SetupVector other)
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

            return Comparison.AreApproximatelyEqual(X, other.X) && Comparison.AreApproximatelyEqual(Y, other.Y) &&
                   Comparison.AreApproximatelyEqual(Z, other.Z);
        }

        #endregion

        public double X;
        public double Y;
        public double Z;
    }

    /// <summary>
    /// Every member of a segment is optional. Two segments are equal only when each member is
    /// either null in both or present in both and equal.
    /// </summary>
    public class SetupSegment : IEquatable<SetupSegment>
    {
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

            // These paired checks reject any member that is null on one side only, so the final
            // expression can skip a comparison whenever this side's member is null. For example, a
            // segment with Center set and one with Center null are unequal here, while two
            // segments with Center null pass on to the remaining members.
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

            // FirstPoint.Equals resolves to the Equals(SetupPoint) overload because the field is
            // typed SetupPoint, so points are compared by approximate coordinates rather than by
            // reference.
            return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center == null || Center.Equals(other.Center)) &&
                   (!Radius.HasValue || Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                   (!IsCircle.HasValue || (IsCircle == other.IsCircle));
        }

        public SetupPoint FirstPoint;
        public SetupPoint SecondPoint;
        public SetupPoint Center;
        public double? Radius;
        public bool? IsCircle;
    }

    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        public bool Equals(CustomWeldOverlaySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A null Segments array or vector matches only null. Segments are compared in array
            // order.
            return Comparison.AreApproximatelyEqual(Width, other.Width) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness) &&
                   Utils.AreListEquals(Segments, other.Segments) &&
                   (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) &&
                   (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation)) &&
                   (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) &&
                   Comparison.AreApproximatelyEqual(Scale, other.Scale) &&
                   Comparison.AreApproximatelyEqual(Rotation, other.Rotation);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The segment array adds only its length, and null members add 0.
                var hashCode = Width.GetHashCode() * 397;
                hashCode = hashCode ^ Thickness.GetHashCode();
                hashCode = hashCode ^ (Segments != null ? Segments.Length : 0);
                hashCode = hashCode ^ (LocalScale != null ? LocalScale.GetHashCode() : 0);
                hashCode = hashCode ^ (LocalTranslation != null ? LocalTranslation.GetHashCode() : 0);
                hashCode = hashCode ^ (Translation != null ? Translation.GetHashCode() : 0);
                hashCode = hashCode ^ Scale.GetHashCode();
                hashCode = hashCode ^ Rotation.GetHashCode();
                return hashCode;
            }
        }

        public CustomWeldOverlaySetup Clone()
        {
            // Array.Clone is shallow: the new array holds the same SetupSegment references, and
            // the three vectors are shared too. Changing a field of a segment, point or vector
            // through the clone therefore also changes the original.
            return new CustomWeldOverlaySetup
                       {
                           Width = Width,
                           Thickness = Thickness,
                           Segments = (SetupSegment[])Segments.Clone(),
                           LocalScale = LocalScale,
                           LocalTranslation = LocalTranslation,
                           Translation = Translation,
                           Rotation = Rotation,
                           Scale = Scale
                       };
        }

        public SetupSegment[] Segments;

        public double Width;
        public double Thickness;

        public SetupVector LocalScale;
        public SetupVector LocalTranslation;
        public SetupVector Translation;

        public double Scale;
        public double Rotation;
    }
}
