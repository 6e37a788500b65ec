/*
 * Describes a custom weld overlay as an array of segments, each built from optional points, a
 * radius and a circle flag, and placed by width, thickness, scale, rotation and three vectors.
 * Points, vectors and segments compare their numbers with Comparison.AreApproximatelyEqual. The
 * overlay's Equals runs the segment array through SequenceEqual, which calls each segment's typed
 * Equals, and that in turn calls each point's. Clone walks the same tree through private helpers,
 * so each level gets fresh objects. Only the overlay overrides Equals(object) and GetHashCode,
 * while the point, vector and segment classes keep the reference-based versions.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R29.Setup
{
    /// <summary>
    /// This class has no IEquatable interface and no Equals(object) override. Only callers typed as
    /// SetupPoint, as in SetupSegment, reach this comparison, and a collection lookup falls back to
    /// reference equality.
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

            // This is an exact type check, so an instance of a derived class never equals a plain
            // SetupPoint.
            if (other.GetType() != this.GetType())
            {
                return false;
            }
            // Each coordinate is compared within the tolerance of
            // Comparison.AreApproximatelyEqual, not exactly.
            return
                Comparison.AreApproximatelyEqual(X, other.X) &&
                Comparison.AreApproximatelyEqual(Y, other.Y);
        }

        public double X;

        public double Y;
    }

    public class SetupVector : IEquatable<SetupVector>
    {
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
            return
                Comparison.AreApproximatelyEqual(X, other.X) &&
                Comparison.AreApproximatelyEqual(Y, other.Y) &&
                Comparison.AreApproximatelyEqual(Z, other.Z);
        }

        public double X;

        public double Y;

        public double Z;
    }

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

            if (other.GetType() != this.GetType())
            {
                return false;
            }

            // These paired checks reject a case where only one side has the member, for example
            // FirstPoint set here but null in other. After them, each member is either null on
            // both sides or set on both.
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

            // A Radius of 2.0 against null fails here, while null against null passes on.
            if (!Radius.HasValue && other.Radius.HasValue)
            {
                return false;
            }
            if (!other.Radius.HasValue && Radius.HasValue)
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
            // Only the members set on this side are compared, since the checks above make sure the
            // other side is set too. Two all-null segments are therefore equal.
            return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center == null || Center.Equals(other.Center)) &&
                   (!Radius.HasValue || Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                   (!IsCircle.HasValue || IsCircle == other.IsCircle);
        }

        public SetupPoint FirstPoint;

        public SetupPoint SecondPoint;

        public SetupPoint Center;

        public double? Radius;

        public bool? IsCircle;
    }

    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        /// <summary>
        /// Width, Thickness, Scale and Rotation use the AreApproximatelyEqual overload with no
        /// precision argument. The three vectors go through SetupVector's typed Equals.
        /// </summary>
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

            // Segments is compared element by element in order. A null array or vector matches
            // only null.
            return (Width.AreApproximatelyEqual(other.Width) &&
                    Thickness.AreApproximatelyEqual(other.Thickness) &&
                    (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments)) &&
                    (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) &&
                    (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation)) &&
                    (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) &&
                    Scale.AreApproximatelyEqual(other.Scale) &&
                    Rotation.AreApproximatelyEqual(other.Rotation));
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

            // This is an exact type match, so a derived instance never equals a base one, even
            // when its fields match.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            // The other members are compared with a tolerance, so only the segment count is hashed.
            return Segments != null ? Segments.Length : 0;
        }

        public CustomWeldOverlaySetup Clone()
        {
            // The segments with their points and the three vectors are copied too, so the copy
            // shares nothing with the original. A null array or vector stays null.
            return new CustomWeldOverlaySetup
            {
                Width = Width,
                Thickness = Thickness,
                Segments = Segments == null ? null : Segments.Select(CloneSegment).ToArray(),
                LocalScale = CloneVector(LocalScale),
                LocalTranslation = CloneVector(LocalTranslation),
                Translation = CloneVector(Translation),
                Rotation = Rotation,
                Scale = Scale
            };
        }

        /// <summary>
        /// Copies the three coordinates into a new vector and passes null through.
        /// </summary>
        private static SetupVector CloneVector(SetupVector vector)
        {
            return vector == null ? null : new SetupVector { X = vector.X, Y = vector.Y, Z = vector.Z };
        }

        private static SetupPoint ClonePoint(SetupPoint point)
        {
            return point == null ? null : new SetupPoint { X = point.X, Y = point.Y };
        }

        /// <summary>
        /// A null segment stays null in the copied array, and each of its three points is copied
        /// through ClonePoint. Radius and IsCircle are nullable value types and copy by assignment.
        /// </summary>
        private static SetupSegment CloneSegment(SetupSegment segment)
        {
            return segment == null ? null : new SetupSegment
            {
                FirstPoint = ClonePoint(segment.FirstPoint),
                SecondPoint = ClonePoint(segment.SecondPoint),
                Center = ClonePoint(segment.Center),
                Radius = segment.Radius,
                IsCircle = segment.IsCircle
            };
        }

        public SetupSegment[] Segments;

        public double Width;

        public double Thickness;

        public SetupVector LocalScale;

        public SetupVector LocalTranslation;

        public SetupVector Translation;

        /// <summary>
        /// Scale and Rotation are single doubles, kept apart from the LocalScale vector, and are
        /// compared within tolerance.
        /// </summary>
        public double Scale;

        public double Rotation;
    }
}
