/*
 * Describes a weld overlay as an array of segments with a width, a thickness, a flag, three
 * vectors, a scale and a rotation, and gives it value equality and a deep copy. Equals compares
 * the scalars with == and hands segments and vectors to their own Equals. GetHashCode mixes only
 * the scalars and the segment count, and Equals checks all of these as well. Clone rebuilds every
 * segment, point and vector through the private Copy helpers, so the copy shares no arrays or
 * objects with the source.
 */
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
        /// <summary>
        /// May be null. Equals treats null and an empty array as different, though both add 0 to
        /// the hash.
        /// </summary>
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
            // Width, Thickness, Scale and Rotation use exact ==. Segments are compared in order. A
            // null array or vector matches only null.
            return Width == other.Width && Thickness == other.Thickness && DuplicateScanSkip == other.DuplicateScanSkip && (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments)) &&
                (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) &&
                (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation)) &&
                (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) && Scale == other.Scale && Rotation == other.Rotation;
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
            // Requires the exact runtime type, so an instance of a derived class never equals a
            // CustomWeldOverlaySetup through this overload.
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
                // Width is multiplied by 397 before Thickness is xored in, but the later fields
                // are xored without a multiplier, so swapping the values of Scale and Rotation
                // leaves the hash unchanged, while Equals still tells them apart. With every
                // double 0, the flag false and 3 segments, the result is 3.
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
                Segments = Segments == null ? null : Segments.Select(CopySegment).ToArray(),
                LocalScale = CopyVector(LocalScale),
                LocalTranslation = CopyVector(LocalTranslation),
                Translation = CopyVector(Translation),
                Rotation = Rotation,
                Scale = Scale
            };
        }

        /// <summary>
        /// Each Copy helper returns null for null, so points, vectors or segments that are absent
        /// stay absent in the clone.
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
        /// Radius and IsCircle are nullable value types and copy by assignment, while the points go
        /// through CopyPoint.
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
