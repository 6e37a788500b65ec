/*
 * Defines 2D points, 3D vectors and segments that compare their doubles through
 * Comparison.AreApproximatelyEqual, and a weld overlay that combines segments, three vectors and
 * scalar placement values. The overlay's Equals calls down to segment, point and vector equality,
 * so the same tolerance rule applies at every level. The overlay's Clone rebuilds each nested
 * object through three private copy helpers.
 */
using BaseUtil.Net.Math;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R30.Setup
{
    /// <summary>
    /// Neither implements IEquatable nor overrides Equals(object), so coordinates are compared only
    /// through direct calls to the typed Equals, as SetupSegment makes; other paths use reference
    /// equality.
    /// </summary>
    public class SetupPoint
    {
        public double X;
        public double Y;

        public bool Equals(SetupPoint other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The exact type test makes a derived-type point unequal to a base point even with the
            // same coordinates.
            if (other.GetType() != this.GetType()) return false;
            return Comparison.AreApproximatelyEqual(this.X, other.X) &&
                   Comparison.AreApproximatelyEqual(this.Y, other.Y);
        }
    }

    /// <summary>
    /// Equals(object) is not overridden, so tolerance-based comparison happens only through the
    /// typed overload, which the overlay calls directly.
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
            if (other.GetType() != this.GetType()) return false;
            return Comparison.AreApproximatelyEqual(this.X, other.X) &&
                   Comparison.AreApproximatelyEqual(this.Y, other.Y) &&
                   Comparison.AreApproximatelyEqual(this.Z, other.Z);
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
            if(other == null) return false;
            if(ReferenceEquals(this, other)) return true;
            if(other.GetType() != this.GetType()) return false;

            // These paired checks reject any member that is null on one side only. The conjunction
            // below therefore only needs to test this side for null before calling Equals.
            if (this.FirstPoint == null && other.FirstPoint != null)
                return false;
            if (other.FirstPoint == null && this.FirstPoint != null)
                return false;
            if (this.SecondPoint == null && other.SecondPoint != null)
                return false;
            if (other.SecondPoint == null && this.SecondPoint != null)
                return false;
            if (this.Center == null && other.Center != null)
                return false;
            if (other.Center == null && this.Center != null)
                return false;
            if (this.Radius == null && other.Radius != null)
                return false;
            if (other.Radius == null && this.Radius != null)
                return false;
            if (this.IsCircle == null && other.IsCircle != null)
                return false;
            if (other.IsCircle == null && this.IsCircle != null)
                return false;

            // Points and radius use the library's default tolerance, while IsCircle uses lifted
            // nullable equality, where two nulls are equal. For example, a null Radius on both
            // sides passes, while 2.0 against null was already rejected above.
            return (this.FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (this.SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (this.Center == null || Center.Equals(other.Center)) &&
                   (this.Radius == null || Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                   IsCircle == other.IsCircle;
        }
    }

    /// <summary>
    /// Every double is compared with a tolerance, so two overlays whose values differ only within
    /// that tolerance still compare equal.
    /// </summary>
    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        /// <summary>
        /// Compared in order with SequenceEqual, which uses SetupSegment's IEquatable Equals and
        /// treats two null elements as equal.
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

            // Doubles use the default tolerance of Comparison.AreApproximatelyEqual. Segments are
            // compared in order. A null Segments array or vector matches only null.
            return Comparison.AreApproximatelyEqual(this.Width, other.Width) &&
                Comparison.AreApproximatelyEqual(this.Thickness, other.Thickness) &&
                (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments)) &&
                (this.LocalScale == null ? other.LocalScale == null : this.LocalScale.Equals(other.LocalScale)) &&
                (this.LocalTranslation == null ? other.LocalTranslation == null : this.LocalTranslation.Equals(other.LocalTranslation)) &&
                (this.Translation == null ? other.Translation == null : this.Translation.Equals(other.Translation)) &&
                Comparison.AreApproximatelyEqual(this.Scale, other.Scale) &&
                Comparison.AreApproximatelyEqual(this.Rotation, other.Rotation);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so through object a derived overlay never equals a
            // base one.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            // The other members are compared with a tolerance, so only the segment count is hashed.
            return Segments != null ? Segments.Length : 0;
        }

        /// <summary>
        /// Copies the segments with their points and the three vectors, so the copy shares no
        /// mutable objects with the original. A null array or vector stays null.
        /// </summary>
        public CustomWeldOverlaySetup Clone() => new CustomWeldOverlaySetup
        {
            Width = this.Width,
            Thickness = this.Thickness,
            Segments = this.Segments == null ? null : this.Segments.Select(CopySegment).ToArray(),
            LocalScale = CopyVector(this.LocalScale),
            LocalTranslation = CopyVector(this.LocalTranslation),
            Translation = CopyVector(this.Translation),
            Rotation = this.Rotation,
            Scale = this.Scale
        };

        private static SetupPoint CopyPoint(SetupPoint p)
        {
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        /// <summary>
        /// Returns null for null input; otherwise returns a new vector with all three components
        /// copied.
        /// </summary>
        private static SetupVector CopyVector(SetupVector v)
        {
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        /// <summary>
        /// Radius and IsCircle are nullable value types, so assigning them copies the value. The
        /// three points go through CopyPoint, and a null segment stays null.
        /// </summary>
        private static SetupSegment CopySegment(SetupSegment s)
        {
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
