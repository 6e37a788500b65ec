using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R22.Setup
{
    using ModelSetupHistory.V1_0R22.Setup.Enums;

    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        public SetupSegment[] Segments;
        public double Width;
        public double Thickness;
        public bool DuplicateScanSkip;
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
            // Width, Thickness, Scale and Rotation use exact ==. Segments are compared in order,
            // and both arrays must be non-null. The three vectors must be non-null on this side
            // because their Equals is called directly.
            return Width == other.Width && Thickness == other.Thickness && DuplicateScanSkip == other.DuplicateScanSkip && Segments.SequenceEqual(other.Segments) && LocalScale.Equals(other.LocalScale) && LocalTranslation.Equals(other.LocalTranslation) && Translation.Equals(other.Translation) && Scale == other.Scale && Rotation == other.Rotation;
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
                int hashCode = Width.GetHashCode();
                hashCode = (hashCode * 397) ^ Thickness.GetHashCode();
                hashCode = hashCode ^ DuplicateScanSkip.GetHashCode();
                hashCode = hashCode ^ (Segments != null ? Segments.Length : 0);
                // The vectors have no value hash of their own, so they are left out.
                hashCode = hashCode ^ Scale.GetHashCode();
                hashCode = hashCode ^ Rotation.GetHashCode();
                return hashCode;
            }
        }

        public CustomWeldOverlaySetup Clone()
        {
            return new CustomWeldOverlaySetup
            {
                Width = Width,
                Thickness = Thickness,
                DuplicateScanSkip = DuplicateScanSkip,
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
