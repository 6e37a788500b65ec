/*
 * Describes a custom weld overlay as a set of segments plus width, thickness, scale, rotation and
 * three vectors. Equality compares the doubles within a tolerance and the vectors through their
 * own Equals. Clone deep-copies every segment, point and vector through the private helpers, so
 * editing the copy never touches the original.
 */
using BaseUtil.Net.Math;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class CustomWeldOverlaySetup: IEquatable<CustomWeldOverlaySetup>
    {
        public SetupSegment[] Segments;
        public double Width;
        public double Thickness;
        public SetupVector LocalScale;
        public SetupVector LocalTranslation;
        public SetupVector Translation;
        public double Scale;
        public double Rotation;

        #region Equality

        public bool Equals(CustomWeldOverlaySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // This uses the two-argument AreApproximatelyEqual overload, so the tolerance is that
            // library's default rather than ModelSetup.DoublePrecision, which FormationSetup and
            // GeneralDisplaySetup pass. A null vector matches only a null vector.
            return
                Comparison.AreApproximatelyEqual(Width, other.Width) &&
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
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type check: a derived instance never equals this one through the object
            // overload.
            if (obj.GetType() != GetType()) return false;
            return Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            // The other members are compared with a tolerance, so only the segment count is hashed.
            return Segments != null ? Segments.Length : 0;
        }

        #endregion

        #region Cloner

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
                Scale = Scale,
            };
        }

        private static SetupPoint CopyPoint(SetupPoint p)
        {
            // Copies only X and Y into a new point; null in gives null out.
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        private static SetupVector CopyVector(SetupVector v)
        {
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        private static SetupSegment CopySegment(SetupSegment s)
        {
            // Radius and IsCircle are copied as values, while the three points get fresh
            // instances, so the clone never shares them with the original.
            return s == null ? null : new SetupSegment
            {
                FirstPoint = CopyPoint(s.FirstPoint),
                SecondPoint = CopyPoint(s.SecondPoint),
                Center = CopyPoint(s.Center),
                Radius = s.Radius,
                IsCircle = s.IsCircle
            };
        }

        #endregion
   }
}
