/*
 * Describes a custom weld overlay as an array of segments plus width, thickness and placement
 * values (two scales, translations and a rotation). SetupPoint, SetupVector and SetupSegment carry
 * the geometry. They compare coordinates with Comparison.AreApproximatelyEqual rather than exact
 * equality. CustomWeldOverlaySetup.Equals chains these comparisons. Clone rebuilds the whole
 * object graph through the private Copy helpers, so no point, vector or segment is shared with the
 * original.
 */
using BaseUtil.Net.Math;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R35.Setup
{
    /// <summary>
    /// A 2D point compared with tolerance; only the typed Equals compares coordinates, so a call
    /// made through an object reference uses reference equality.
    /// </summary>
    public class SetupPoint
    {
        public double X;
        public double Y;

        public bool Equals(SetupPoint other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // An exact type check makes an instance of a derived type unequal even when the
            // coordinates match.
            if (other.GetType() != GetType()) return false;

            return Comparison.AreApproximatelyEqual(X, other.X) && Comparison.AreApproximatelyEqual(Y, other.Y);
        }
    }

    /// <summary>
    /// A 3D vector; X, Y and Z must each match within the default tolerance of
    /// Comparison.AreApproximatelyEqual.
    /// </summary>
    public class SetupVector : IEquatable<SetupVector>
    {
        public double X;
        public double Y;
        public double Z;

        public bool Equals(SetupVector other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (other.GetType() != GetType()) return false;

            return Comparison.AreApproximatelyEqual(X, other.X) && Comparison.AreApproximatelyEqual(Y, other.Y) && Comparison.AreApproximatelyEqual(Z, other.Z);
        }
    }

    public class SetupSegment : IEquatable<SetupSegment>
    {
        public SetupPoint FirstPoint;
        public SetupPoint SecondPoint;
        public SetupPoint Center;
        public double? Radius;
        public bool? IsCircle;

        public bool Equals(SetupSegment other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (other.GetType() != GetType()) return false;
            // Each optional member must be null on both sides or set on both sides; for example,
            // Radius 5.0 against a null Radius returns false here before any value is compared.
            if (FirstPoint == null && other.FirstPoint != null) return false;
            if (other.FirstPoint == null && FirstPoint != null) return false;
            if (SecondPoint == null && other.SecondPoint != null) return false;
            if (other.SecondPoint == null && SecondPoint != null) return false;
            if (Center == null && other.Center != null) return false;
            if (other.Center == null && Center != null) return false;
            if (Radius == null && other.Radius != null) return false;
            if (other.Radius == null && Radius != null) return false;
            if (IsCircle == null && other.IsCircle != null) return false;
            if (other.IsCircle == null && IsCircle != null) return false;

            // After the null checks, a null member on this side means it is also null on the
            // other, so only set members are compared: points through SetupPoint.Equals, Radius
            // approximately and IsCircle exactly.
            return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center == null || Center.Equals(other.Center)) &&
                   (Radius == null || Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                   (IsCircle == null || IsCircle == other.IsCircle);
        }
    }


    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        /// <summary>
        /// May be null, and any entry inside the array may be null; CopySegment carries a null
        /// entry over as null.
        /// </summary>
        public SetupSegment[] Segments;
        public double Width;
        public double Thickness;

        public SetupVector LocalScale;
        public SetupVector LocalTranslation;
        public SetupVector Translation;
        public double Scale;
        public double Rotation;

        public bool Equals(CustomWeldOverlaySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Doubles compare approximately. Segments must match element by element in order, and
            // SequenceEqual picks up SetupSegment's IEquatable implementation. A null array or
            // vector matches only null.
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
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check means a derived-type instance never equals this one.
            if (obj.GetType() != GetType()) return false;
            return Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            // The other members are compared with a tolerance, so only the segment count is hashed.
            return Segments != null ? Segments.Length : 0;
        }

        /// <summary>
        /// The copy owns a new segment array, new segments with their points and new vectors. A
        /// null array or vector stays null.
        /// </summary>
        public CustomWeldOverlaySetup Clone()
        {
            return new CustomWeldOverlaySetup
            {
                Width = Width,
                Thickness = Thickness,
                Segments = Segments == null ? null : Segments.Select(CopySegment).ToArray(),
                LocalScale = CopyVector(LocalScale),
                LocalTranslation = CopyVector(LocalTranslation),
                Translation = CopyVector(Translation),
                Rotation = Rotation,
                Scale = Scale
            };
        }

        /// <summary>
        /// Each Copy helper returns null for null input, which lets Clone handle missing points,
        /// vectors and segments without separate checks.
        /// </summary>
        private static SetupPoint CopyPoint(SetupPoint p)
        {
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        private static SetupVector CopyVector(SetupVector v)
        {
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        private static SetupSegment CopySegment(SetupSegment s)
        {
            // Radius and IsCircle are nullable value types and copy by assignment, while the three
            // points each get a new instance.
            return s == null ? null : new SetupSegment
            {
                FirstPoint = CopyPoint(s.FirstPoint),
                SecondPoint = CopyPoint(s.SecondPoint),
                Center = CopyPoint(s.Center),
                Radius = s.Radius,
                IsCircle = s.IsCircle
            };
        }
    }
}
