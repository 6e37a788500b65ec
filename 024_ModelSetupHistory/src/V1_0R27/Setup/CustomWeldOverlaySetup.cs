/*
 * Models a custom weld overlay as an array of segments, each able to carry two end points, a
 * center, a radius and a circle flag, plus width, thickness, two local vectors, a translation
 * vector, a scale and a rotation. SetupPoint, SetupVector and SetupSegment supply the equality the
 * overlay builds on: coordinates and radii are compared with Comparison.AreApproximatelyEqual
 * rather than exactly, and each of these types rejects an argument of a different runtime type.
 * The overlay's Equals walks its segments in order through SetupSegment.Equals, and Clone rebuilds
 * every segment, point and vector so the copy shares no mutable object with the source.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R27.Setup
{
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

            // Requires the exact same runtime type, so a point never equals an instance of a class
            // derived from SetupPoint, nor the reverse.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // Each coordinate is compared within the tolerance the two-argument
            // AreApproximatelyEqual applies, not bit for bit.
            return Comparison.AreApproximatelyEqual(X, other.X) && Comparison.AreApproximatelyEqual(Y, other.Y);
        }
    }

    /// <summary>
    /// A three-component value compared axis by axis with the same approximate rule and
    /// runtime-type check as SetupPoint.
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

            if (other.GetType() != GetType())
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(X, other.X) && Comparison.AreApproximatelyEqual(Y, other.Y)
                                                      && Comparison.AreApproximatelyEqual(Z, other.Z);
        }
    }

    /// <summary>
    /// Holds up to two end points, a center, a radius and a circle flag, any of which may be
    /// absent.
    /// </summary>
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

            if (other.GetType() != GetType())
            {
                return false;
            }

            // These paired checks reject any member present on one side and absent on the other,
            // so after them each member is either null on both sides or set on both.
            if (FirstPoint is null && other.FirstPoint != null)
            {
                return false;
            }

            if (other.FirstPoint is null && FirstPoint != null)
            {
                return false;
            }

            if (SecondPoint is null && other.SecondPoint != null)
            {
                return false;
            }

            if (other.SecondPoint is null && SecondPoint != null)
            {
                return false;
            }
            if (Center is null && other.Center != null)
            {
                return false;
            }

            if (other.Center is null && Center != null)
            {
                return false;
            }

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

            // A member null here is therefore null on the other side too and counts as equal; two
            // segments with equal points and no radius or circle flag on either side are equal.
            return (FirstPoint is null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint is null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center is null || Center.Equals(other.Center)) &&
                   (!Radius.HasValue || Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                   (!IsCircle.HasValue || IsCircle == other.IsCircle);
        }
    }

    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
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

            // A null Segments array or vector matches only null. Segments must be in the same
            // order.
            return Comparison.AreApproximatelyEqual(Width, other.Width) && Comparison.AreApproximatelyEqual(Thickness, other.Thickness) && (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments))
                                                                                  && (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) && (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation)) && (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) && Comparison.AreApproximatelyEqual(Scale, other.Scale) && Comparison.AreApproximatelyEqual(Rotation, other.Rotation);
        }

        /// <summary>
        /// Unlike the typed overload, this one demands the exact same runtime type before comparing
        /// fields.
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

            if (obj.GetType() != GetType())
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

        /// <summary>
        /// Copies the segments with their points and the three vectors. A null array or vector
        /// stays null.
        /// </summary>
        public CustomWeldOverlaySetup Clone()
        {
            // Scalars copy by value; the segment array is rebuilt element by element, so edits to
            // a copied segment or its points never reach the original.
            return new CustomWeldOverlaySetup
            {
                Width = Width,
                Thickness = Thickness,
                Segments = Segments == null ? null : Segments.Select(CopySegment).ToArray(),
                LocalScale = CopyVector(LocalScale),
                LocalTranslation = CopyVector(LocalTranslation),
                Translation = CopyVector(Translation),
                Rotation = Rotation,
                Scale = Scale,
            };
        }

        private static SetupPoint CopyPoint(SetupPoint p)
        {
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        /// <summary>
        /// Returns null for null, otherwise a new vector with the same three components.
        /// </summary>
        private static SetupVector CopyVector(SetupVector v)
        {
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        /// <summary>
        /// A null array element stays null, and each point goes through CopyPoint, so a segment's
        /// missing point stays missing in the copy.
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
