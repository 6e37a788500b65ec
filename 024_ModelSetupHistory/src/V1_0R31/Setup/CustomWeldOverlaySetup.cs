/*
 * Models a custom weld overlay as an array of segments plus a width, thickness, scale, rotation
 * and three vectors. Each segment holds two end points, an optional center, a radius and a circle
 * flag. Every double, in points, vectors, segments and the overlay itself, is compared with
 * Comparison.AreApproximatelyEqual. Equality works downward: the overlay compares its scalars and
 * vectors, then each segment in order, and each segment compares its points. Clone follows the
 * same path through CopySegment, CopyPoint and CopyVector.
 */
using BaseUtil.Net.Math;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// SetupPoint neither implements IEquatable nor overrides Equals(object), so only calls typed
    /// as SetupPoint reach this comparison. Through object, the inherited reference equality
    /// applies.
    /// </summary>
    public class SetupPoint
    {
        public double X;

        public double Y;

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

            // The runtime types must match exactly, so a derived instance never equals a base
            // instance.
            if (other.GetType() != this.GetType())
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(this.X, other.X)
                && Comparison.AreApproximatelyEqual(this.Y, other.Y);
        }
    }

    /// <summary>
    /// Only the IEquatable overload compares by value; equality through object stays the inherited
    /// reference check.
    /// </summary>
    public class SetupVector : IEquatable<SetupVector>
    {
        public double X;

        public double Y;

        public double Z;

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

            if (other.GetType() != this.GetType())
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(this.X, other.X)
                && Comparison.AreApproximatelyEqual(this.Y, other.Y)
                && Comparison.AreApproximatelyEqual(this.Z, other.Z);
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other.GetType() != this.GetType())
            {
                return false;
            }

            // The ten checks that follow make each member's nullness match on both sides. For
            // example, a segment with Radius null and one with Radius 2.0 fail here before any
            // number is compared.
            if (this.FirstPoint == null && other.FirstPoint != null)
            {
                return false;
            }

            if(other.FirstPoint == null && this.FirstPoint != null)
            {
                return false;
            }

            if (this.SecondPoint == null && other.SecondPoint != null)
            {
                return false;
            }

            if (other.SecondPoint == null && this.SecondPoint != null)
            {
                return false;
            }

            if (this.Center == null && other.Center != null)
            {
                return false;
            }

            if (other.Center == null && this.Center != null)
            {
                return false;
            }

            if (this.Radius == null && other.Radius != null)
            {
                return false;
            }

            if (other.Radius == null && this.Radius != null)
            {
                return false;
            }

            if (this.IsCircle == null && other.IsCircle != null)
            {
                return false;
            }

            if (other.IsCircle == null && this.IsCircle != null)
            {
                return false;
            }

            // Past the nullness checks, a member that is set on this side is also set on the
            // other. The value comparisons therefore run only for members both segments have, and
            // members null on both sides are skipped.
            if(this.FirstPoint != null && !this.FirstPoint.Equals(other.FirstPoint))
            {
                return false;
            }

            if(this.SecondPoint != null && !this.SecondPoint.Equals(other.SecondPoint))
            {
                return false;
            }

            if(this.Center != null && !this.Center.Equals(other.Center))
            {
                return false;
            }

            if(this.Radius != null && !Comparison.AreApproximatelyEqual(this.Radius, other.Radius))
            {
                return false;
            }

            // IsCircle is the last member, so its comparison is returned directly. Reaching the
            // final return means every set member matched.
            if(this.IsCircle != null)
            {
                return this.IsCircle == other.IsCircle;
            }

            return true;
        }
    }

    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        /// <summary>
        /// Order matters, because equality compares segments position by position. A null entry
        /// matches only a null entry.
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual uses SetupSegment's IEquatable Equals, so segments compare by value
            // and in order. A null Segments array or vector matches only null.
            return Comparison.AreApproximatelyEqual(Width, other.Width)
                && Comparison.AreApproximatelyEqual(Thickness, other.Thickness)
                && (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments))
                && (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale))
                && (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation))
                && (Translation == null ? other.Translation == null : Translation.Equals(other.Translation))
                && Comparison.AreApproximatelyEqual(Scale, other.Scale)
                && Comparison.AreApproximatelyEqual(Rotation, other.Rotation);
        }

        /// <summary>
        /// Unlike the IEquatable overload, this one also requires the exact runtime type, so a
        /// derived overlay never equals a base one.
        /// </summary>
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

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            // The other members are compared with a tolerance, so only the segment count is hashed.
            return this.Segments != null ? this.Segments.Length : 0;
        }

        /// <summary>
        /// Copies the segments with their points and the three vectors, so nothing is shared with
        /// this setup. A null array or vector stays null.
        /// </summary>
        public CustomWeldOverlaySetup Clone()
        {
            return new CustomWeldOverlaySetup()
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
        /// Returns null for null, so a missing point stays missing in the copy.
        /// </summary>
        private static SetupPoint CopyPoint(SetupPoint p)
        {
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        private static SetupVector CopyVector(SetupVector v)
        {
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        /// <summary>
        /// Radius and IsCircle are nullable values copied by assignment, while the three points are
        /// rebuilt as new objects.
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
