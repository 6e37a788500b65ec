/*
 * Describes a conventional wedge through its catalogue identity (model, series, identifier),
 * acoustic settings (angles, velocity, delay, wave type), outer dimensions and inset, an optional
 * offset, and runtime geometry kept out of XML and binary serialization. The copy constructor
 * copies the scalar settings, deep-copies the offset through ConventionalWedgeOffset's copy
 * constructor and takes the source's geometry objects. Equals compares strings and wave type
 * exactly, every double through Comparison.AreApproximatelyEqual and the offset through its own
 * Equals. IsCenteredAtZero and the geometry take no part in equality. UpdateGeometry forwards a
 * specimen and positioning to each geometry object that is set.
 */
using System;
using BaseUtil.Net.Geometry;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    [Serializable]
    public class ConventionalWedge : IConventionalWedge, IEquatable<ConventionalWedge>
    {
        public string Model { get; set; }

        public string Serie { get; set; }

        public string UserDefinedIdentifier { get; set; }

        public double Angle { get; set; }

        /// <summary>
        /// The angle of the wedge's face the element is mounted on.
        /// Should always be 0 to 90 degree.
        /// </summary>
        public double WedgeAngle { get; set; }

        public double Velocity { get; set; }

        public double Delay { get; set; }

        public WaveType WaveType { get; set; }

        public double Length { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
        public double Inset { get; set; }

        /// <summary>
        /// Not copied by the copy constructor and not part of Equals or GetHashCode, so wedges that
        /// differ only here are equal.
        /// </summary>
        public bool IsCenteredAtZero { get; set; } //available for rectangular wedge only

        [System.Xml.Serialization.XmlIgnore]
        public ITransformableSolid Shape
        {
            get => _shape;
            set => _shape = value;
        }

        [NonSerialized]
        private ITransformableSolid _shape;

        [System.Xml.Serialization.XmlIgnore]
        public ITransformableContour SideContour
        {
            get => _sideContour;
            set => _sideContour = value;
        }

        [NonSerialized]
        private ITransformableContour _sideContour;

        [System.Xml.Serialization.XmlIgnore]
        public ITransformableContour TopContour
        {
            get => _topContour;
            set => _topContour = value;
        }

        [NonSerialized]
        private ITransformableContour _topContour;

        [System.Xml.Serialization.XmlIgnore]
        public ITransformableContour EndContour
        {
            get => _endContour;
            set => _endContour = value;
        }

        [NonSerialized]
        private ITransformableContour _endContour;

        /// <summary>
        /// The explicit interface member returns the same object as Offset, typed as
        /// IConventionalWedgeOffset.
        /// </summary>
        IConventionalWedgeOffset IConventionalWedge.Offset
        {
            get { return Offset; }
        }

        public ConventionalWedgeOffset Offset { get; set; }

        public ConventionalWedge() { }

        /// <summary>
        /// The source can be any IConventionalWedge. A null Offset stays null rather than becoming
        /// a zero offset.
        /// </summary>
        public ConventionalWedge(IConventionalWedge wedge)
        {
            Model = wedge.Model;
            Serie = wedge.Serie;
            UserDefinedIdentifier = wedge.UserDefinedIdentifier;
            Angle = wedge.Angle;
            WedgeAngle = wedge.WedgeAngle;
            Delay = wedge.Delay;
            WaveType = wedge.WaveType;
            Length = wedge.Length;
            Width = wedge.Width;
            Height = wedge.Height;
            Inset = wedge.Inset;
            Velocity = wedge.Velocity;
            Offset = wedge.Offset == null ? null : new ConventionalWedgeOffset(wedge.Offset);

            Shape = wedge.Shape;
            SideContour = wedge.SideContour;
            TopContour = wedge.TopContour;
            EndContour = wedge.EndContour;
        }

        public bool Equals(IConventionalWedge other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equals(Offset, other.Offset) is true when both are null. Otherwise it uses
            // ConventionalWedgeOffset's approximate comparison of Primary, Secondary and Tertiary.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(UserDefinedIdentifier, other.UserDefinedIdentifier) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle) && Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle) &&
                   Comparison.AreApproximatelyEqual(Delay, other.Delay) && Equals(WaveType, other.WaveType) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length) && Comparison.AreApproximatelyEqual(Width, other.Width) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height) && Comparison.AreApproximatelyEqual(Inset, other.Inset) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity) && Equals(Offset, other.Offset);
        }

        public bool Equals(ConventionalWedge other)
        {
            return Equals((IConventionalWedge)other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IConventionalWedge);
        }

        /// <summary>
        /// Each value is folded in as hash = hash * 397 ^ next inside unchecked, so overflow wraps
        /// instead of throwing. Null strings and a null offset add 0, and WaveType adds its
        /// underlying integer.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Model != null ? Model.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Serie != null ? Serie.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (UserDefinedIdentifier != null ? UserDefinedIdentifier.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Angle.GetHashCode();
                hashCode = (hashCode * 397) ^ WedgeAngle.GetHashCode();
                hashCode = (hashCode * 397) ^ Velocity.GetHashCode();
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)WaveType;
                hashCode = (hashCode * 397) ^ Length.GetHashCode();
                hashCode = (hashCode * 397) ^ Width.GetHashCode();
                hashCode = (hashCode * 397) ^ Height.GetHashCode();
                hashCode = (hashCode * 397) ^ Inset.GetHashCode();
                hashCode = (hashCode * 397) ^ (Offset != null ? Offset.GetHashCode() : 0);

                return hashCode;
            }
        }

        /// <summary>
        /// Marks the placeholder wedge by the same Model "Unknown" and Serie "Default" pair that
        /// ConventionalTransducer uses, compared exactly and case-sensitively.
        /// </summary>
        public bool IsUnknown()
        {
            return Model == "Unknown" && Serie == "Default";
        }

        /// <summary>
        /// Uses the same order and null skipping as ConventionalTransducer.UpdateGeometry.
        /// ConventionalProbe calls this after updating its own shape and before the pulser.
        /// </summary>
        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            Shape?.UpdateGeometry(specimen, probePositioning);
            SideContour?.UpdateGeometry(specimen, probePositioning);
            TopContour?.UpdateGeometry(specimen, probePositioning);
            EndContour?.UpdateGeometry(specimen, probePositioning);
        }
    }
}
