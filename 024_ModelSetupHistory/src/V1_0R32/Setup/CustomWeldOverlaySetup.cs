/*
 * Holds a weld overlay shape: an array of line or circle segments, its width, thickness, two local
 * vectors, a translation, a scale and a rotation. It gives this shape value equality and a deep
 * copy. Equals compares doubles with Comparison.AreApproximatelyEqual, segments through
 * Utils.AreListEquals and vectors through their own Equals. Clone rebuilds every nested
 * SetupSegment, SetupPoint and SetupVector through the private copy helpers, so the copy shares no
 * nested object with the source.
 */
using BaseUtil.Net.Math;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        /// <summary>
        /// Entries may be null, and CopySegment keeps a null entry null in the copy.
        /// </summary>
        public SetupSegment[] Segments;
        public double Width;
        public double Thickness;

        public SetupVector LocalScale;
        public SetupVector LocalTranslation;
        public SetupVector Translation;

        public double Scale;
        public double Rotation;

        /// <summary>
        /// Doubles here use the AreApproximatelyEqual overload without a tolerance argument, unlike
        /// the ModelSetup.DoublePrecision tolerance passed by other setups in this namespace.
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

            // A null Segments array or vector matches only null. Segments compare pairwise and in
            // array order, so reordering them makes two overlays unequal.
            return Comparison.AreApproximatelyEqual(Width, other.Width)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness)
                   && Utils.AreListEquals(Segments, other.Segments)
                   && (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale))
                   && (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation))
                   && (Translation == null ? other.Translation == null : Translation.Equals(other.Translation))
                   && Comparison.AreApproximatelyEqual(Scale, other.Scale)
                   && Comparison.AreApproximatelyEqual(Rotation, other.Rotation);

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

            // An exact type match is required, so an instance of a derived class never equals a
            // base instance through this overload.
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

        private static SetupPoint CopyPoint(SetupPoint p)
        {
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        private static SetupVector CopyVector(SetupVector v)
        {
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        /// <summary>
        /// Radius and IsCircle are copied as values, while each of the three points gets a fresh
        /// SetupPoint, so editing the copy's coordinates leaves the source unchanged.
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
