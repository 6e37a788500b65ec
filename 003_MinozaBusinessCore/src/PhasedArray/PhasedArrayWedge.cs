/*
 * Serializable, mutable wedge description that implements IPhasedArrayWedge so it can be written
 * to XML. The copy constructor accepts any IPhasedArrayWedge, copies its offsets and calibration
 * profile into new instances of the classes used here, and shares the 3D shape and contours by
 * reference. Those geometry members are excluded from XML and are recomputed through
 * UpdateGeometry. The Nominal properties read the calibration profile when it reports itself as
 * profiled and fall back to the plain wedge values otherwise. Equality compares identity strings
 * exactly and dimensions approximately, and PhasedArrayWedgeOffset follows the same pattern for
 * its three offsets.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// This class aims to emulate IPhasedArrayWedge to serialize into XML.
    /// </summary>
    [Serializable]
    public class PhasedArrayWedge : IPhasedArrayWedge, IEquatable<IPhasedArrayWedge>, IEquatable<PhasedArrayWedge>
    {
        /// <summary>Wedge shape model</summary>
        public string Model { get; set; }

        /// <summary>Wedge serie</summary>
        public string Serie { get; set; }

        /// <summary>Already known ID, if not empty</summary>
        public string UserDefinedIdentifier { get; set; }

        /// <summary>Wedge angle</summary>
        public double Angle { get; set; }

        /// <summary>Wedge Height</summary>
        public double Height { get; set; }
        
        /// <summary>Wedge length</summary>
        public double Length { get; set; }

        /// <summary>Wedge width</summary>
        public double Width { get; set; }

        /// <summary>pocket depth in meter</summary>
        public double PocketDepth { get; set; }

        /// <summary>Speed of sound in wedge</summary>
        public double Velocity { get; set; }

        /// <summary>Part of identified wedge</summary>
        public WedgePartType WedgePart { get; set; }

        /// <summary>Related part diameter to adjust echo tip position</summary>
        public double PartDiameter { get; set; }

        /// <summary>
        /// The interface member returns the concrete Offset property. This lets the public property
        /// keep a class type that XmlSerializer can write, which it cannot do for a property typed
        /// as an interface.
        /// </summary>
        IPhasedArrayWedgeOffset IPhasedArrayWedge.Offset => Offset;

        /// <summary>Wedge offsets</summary>
        public PhasedArrayWedgeOffset Offset { get; set; }

        /// <summary>
        /// Same pattern as Offset: the interface exposes the profile, while the serialized property
        /// keeps the concrete class type.
        /// </summary>
        IPhasedArrayWedgeCalibrationProfile IPhasedArrayWedge.CalibrationProfile => CalibrationProfile;

        /// <summary>Profile to personalize 3D model</summary>
        public PhasedArrayWedgeCalibrationProfile CalibrationProfile { get; set; }

        /// <inheritdoc/>
        public bool IsProfiled => CalibrationProfile?.IsProfiled ?? false;

        /// <inheritdoc/>
        public double NominalAngle => IsProfiled ? CalibrationProfile.NominalWedgeAngle : Angle;

        /// <inheritdoc/>
        public double NominalTertiaryOffset => IsProfiled ? CalibrationProfile.NominalTertiaryOffset : Offset?.Tertiary ?? default;

        /// <inheritdoc/>
        public double NominalHeight => IsProfiled ? CalibrationProfile.NominalHeight : Height;
        
        /// <inheritdoc/>
        public double NominalLength => IsProfiled ? CalibrationProfile.NominalLength : Length;

        /// <inheritdoc/>
        public double WedgeDiameter => IsProfiled ? CalibrationProfile.WedgeDiameter : default;

        /// <summary>Wedge 3D mesh associated with</summary>
        [XmlIgnore] public ITransformableSolid Shape { get; set; }

        /// <summary>Wedge side contour</summary>
        [XmlIgnore] public ITransformableContour SideContour { get; set; }

        /// <summary>Wedge top contour</summary>
        [XmlIgnore] public ITransformableContour TopContour { get; set; }

        /// <summary>Wedge end contour</summary>
        [XmlIgnore] public ITransformableContour EndContour { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PhasedArrayWedge()
        {
        }

        /// <summary>
        /// Full Copy constructor.
        /// </summary>
        /// <param name="wedge"></param>
        public PhasedArrayWedge(IPhasedArrayWedge wedge)
        {
            Model = wedge.Model;
            Serie = wedge.Serie;
            UserDefinedIdentifier = wedge.UserDefinedIdentifier;
            Angle = wedge.Angle;
            Height = wedge.Height;
            Length = wedge.Length;
            Width = wedge.Width;
            PocketDepth = wedge.PocketDepth;
            Velocity = wedge.Velocity;
            PartDiameter = wedge.PartDiameter;
            WedgePart = wedge.WedgePart;

            // Offset and calibration profile are copied into new instances, so later edits to this
            // wedge do not affect the source. A null source member stays null.
            Offset = wedge.Offset == null ? null : new PhasedArrayWedgeOffset(wedge.Offset);
            CalibrationProfile = wedge.CalibrationProfile == null
                ? null
                : new PhasedArrayWedgeCalibrationProfile(wedge.CalibrationProfile);
            // Geometry objects are assigned by reference, so the copy and the source share the
            // same shape and contours until either one is reassigned.
            Shape = wedge.Shape;
            SideContour = wedge.SideContour;
            TopContour = wedge.TopContour;
            EndContour = wedge.EndContour;
        }

        /// <inheritdoc/>
        public bool Equals(IPhasedArrayWedge other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Strings use static Equals, so two nulls match, and doubles use an approximate
            // comparison. Offset and CalibrationProfile use their own Equals. PartDiameter,
            // WedgePart and the geometry members do not take part in the comparison.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(UserDefinedIdentifier, other.UserDefinedIdentifier)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle)
                   && Comparison.AreApproximatelyEqual(Height, other.Height)
                   && Comparison.AreApproximatelyEqual(Length, other.Length)
                   && Comparison.AreApproximatelyEqual(Width, other.Width)
                   && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity)
                   && Equals(Offset, other.Offset)
                   && Equals(CalibrationProfile, other.CalibrationProfile)
                ;
        }

        /// <inheritdoc/>
        public bool Equals(PhasedArrayWedge other)
        {
            // Routes to the interface overload so every Equals variant uses one comparison.
            return Equals((IPhasedArrayWedge) other);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Any object that is not an IPhasedArrayWedge, including null, becomes null here and
            // so compares unequal.
            return Equals(obj as IPhasedArrayWedge);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // A constant hash puts wedges that Equals accepts as approximately equal into the same
            // hash bucket, which hashing the raw doubles could not guarantee.
            return 0;
        }
        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            // Each geometry member that is present is recomputed from the specimen and probe
            // positioning; missing members are skipped.
            this.Shape?.UpdateGeometry(specimen, probePositioning);
            this.EndContour?.UpdateGeometry(specimen, probePositioning);
            this.SideContour?.UpdateGeometry(specimen, probePositioning);
            this.TopContour?.UpdateGeometry(specimen, probePositioning);
        }
    }

    /// <summary>
    /// Three wedge offsets that use the wedge's pattern of a copy constructor and approximate
    /// equality.
    /// </summary>
    [Serializable]
    public class PhasedArrayWedgeOffset : IPhasedArrayWedgeOffset, IEquatable<IPhasedArrayWedgeOffset>, IEquatable<PhasedArrayWedgeOffset>
    {
        public double Primary { get; set; }

        public double Secondary { get; set; }

        public double Tertiary { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PhasedArrayWedgeOffset()
        {
        }

        /// <summary>
        /// Full Copy constructor.
        /// </summary>
        public PhasedArrayWedgeOffset(IPhasedArrayWedgeOffset offset)
        {
            Primary = offset.Primary;
            Secondary = offset.Secondary;
            Tertiary = offset.Tertiary;
        }

        /// <inheritdoc/>
        public bool Equals(IPhasedArrayWedgeOffset other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                Comparison.AreApproximatelyEqual(Primary, other.Primary)
                && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        /// <inheritdoc/>
        public bool Equals(PhasedArrayWedgeOffset other)
        {
            return Equals((IPhasedArrayWedgeOffset) other);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Routes to the interface overload; null, or an object that is not an offset, compares
            // unequal.
            return Equals(obj as IPhasedArrayWedgeOffset);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next value's hash; unchecked makes
                // overflow wrap around instead of throwing.
                var hashCode = Primary.GetHashCode();
                hashCode = (hashCode * 397) ^ Secondary.GetHashCode();
                hashCode = (hashCode * 397) ^ Tertiary.GetHashCode();

                return hashCode;
            }
        }
    }
}
