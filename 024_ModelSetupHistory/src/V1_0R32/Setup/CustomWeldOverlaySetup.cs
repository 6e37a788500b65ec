using BaseUtil.Net.Math;
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R32.Setup
{
    /// <summary>
    /// Geometry of a custom weld overlay. The doubles compare with the default tolerance of
    /// Comparison.AreApproximatelyEqual, unlike most setups here, which pass
    /// ModelSetup.DoublePrecision.
    /// </summary>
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

            // Segments must be non-null on both sides, because SequenceEqual throws on a null
            // source. Segments compare pairwise and in array order, so reordering them makes two
            // overlays unequal.
            return Comparison.AreApproximatelyEqual(Width, other.Width)
                   && Comparison.AreApproximatelyEqual(Thickness, other.Thickness)
                   && Segments.SequenceEqual(other.Segments)
                   && LocalScale.Equals(other.LocalScale)
                   && LocalTranslation.Equals(other.LocalTranslation)
                   && Translation.Equals(other.Translation)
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

            // Requires the exact runtime type, so a derived instance never equals a base one
            // through this overload.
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
        /// Array.Clone gives a new array that holds the same elements. Segments must be non-null
        /// here, or the call throws.
        /// </summary>
        public CustomWeldOverlaySetup Clone()
        {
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
    }
}
