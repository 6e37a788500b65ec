using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// A conventional inspection wedge
    /// </summary>
    [Serializable]
    public class ConventionalWedge : IConventionalWedge
    {
        /// <summary>
        /// Geometry objects are excluded from binary and XML serialization and are rebuilt through
        /// UpdateGeometry.
        /// </summary>
        [NonSerialized]
        private ITransformableSolid _shape;

        [NonSerialized]
        private ITransformableContour _sideContour;

        [NonSerialized]
        private ITransformableContour _topContour;

        [NonSerialized]
        private ITransformableContour _endContour;

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the series.
        /// </summary>
        public string Serie { get; set; }

        /// <summary>
        ///     Gets or sets the user defined identifier.
        /// </summary>
        public string UserDefinedIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the incidence angle.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// Gets or sets the angle that the wedge sets the Tx and Rx elements
        /// </summary>
        public double WedgeAngle { get; set; }

        /// <summary>
        ///     Gets or sets the velocity.
        /// </summary>
        public double Velocity { get; set; }

        /// <summary>
        /// Gets or sets the delay.
        /// </summary>
        public double Delay { get; set; }

        /// <summary>
        ///     Gets or sets the wave type.
        /// </summary>
        public WaveType WaveType { get; set; }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        ///     Gets or sets the inset.
        /// </summary>
        public double Inset { get; set; }

        /// <summary>Gets or sets a value indicating whether is centered at zero.</summary>
        public bool IsCenteredAtZero { get; set; }

        /// <summary>
        ///     Gets the offset.
        /// </summary>
        IConventionalWedgeOffset IConventionalWedge.Offset { get { return Offset; } }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        public ConventionalWedgeOffset Offset { get; set; }

        /// <summary>
        ///     Gets the shape.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ITransformableSolid Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        /// <summary>
        ///     Gets the wedge contour.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ITransformableContour SideContour
        {
            get { return _sideContour; }
            set { _sideContour = value; }
        }

        /// <summary>
        ///     Gets the wedge contour.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ITransformableContour TopContour
        {
            get { return _topContour; }
            set { _topContour = value; }
        }

        /// <summary>
        ///     Gets the wedge contour.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ITransformableContour EndContour
        {
            get { return _endContour; }
            set { _endContour = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConventionalWedge"/> class.
        /// </summary>
        public ConventionalWedge()
        {

        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConventionalWedge"/> class.
        /// </summary>
        /// <param name="wedge">The wedge model.</param>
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
            // Shape and contours are shared with the source wedge, while the offset is copied into
            // its own instance.
            Shape = wedge.Shape;
            SideContour = wedge.SideContour;
            TopContour = wedge.TopContour;
            EndContour = wedge.EndContour;
        }

        public bool Equals(IConventionalWedge other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every numeric field is compared with a tolerance and strings exactly;
            // IsCenteredAtZero and the geometry objects are not compared.
            return
                Equals(Model, other.Model) &&
                Equals(Serie, other.Serie) &&
                Equals(UserDefinedIdentifier, other.UserDefinedIdentifier) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle) &&
                Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle) &&
                Comparison.AreApproximatelyEqual(Delay, other.Delay) &&
                Equals(WaveType, other.WaveType) &&
                Comparison.AreApproximatelyEqual(Length, other.Length) &&
                Comparison.AreApproximatelyEqual(Width, other.Width) &&
                Comparison.AreApproximatelyEqual(Height, other.Height) &&
                Comparison.AreApproximatelyEqual(Inset, other.Inset) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity) &&
                Equals(Offset, other.Offset);
        }

        public bool Equals(ConventionalWedge other)
        {
            return Equals((IConventionalWedge)other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IConventionalWedge);
        }

        public override int GetHashCode()
        {
            // The hash leaves out IsCenteredAtZero and the geometry objects, matching Equals, but
            // uses exact double bits.
            return ((((((((((((Model != null ? Model.GetHashCode() : 0) * 397 ^
                (Serie != null ? Serie.GetHashCode() : 0)) * 397 ^
                (UserDefinedIdentifier != null ? UserDefinedIdentifier.GetHashCode() : 0)) * 397 ^
                Angle.GetHashCode()) * 397 ^
                WedgeAngle.GetHashCode()) * 397 ^
                Velocity.GetHashCode()) * 397 ^
                Delay.GetHashCode()) * 397 ^
                (int)WaveType) * 397 ^
                Length.GetHashCode()) * 397 ^
                Width.GetHashCode()) * 397 ^
                Height.GetHashCode()) * 397 ^
                Inset.GetHashCode()) * 397 ^
                (Offset != null ? Offset.GetHashCode() : 0);
        }

        public bool IsUnknown
        {
            // Both strings must match exactly, and the comparison is case sensitive.
            get { return Model == "Unknown" && Serie == "Default"; }
        }

        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            if (Shape != null)
            {
                Shape.UpdateGeometry(specimen, probePositioning);
            }

            if (SideContour != null)
            {
                SideContour.UpdateGeometry(specimen, probePositioning);
            }

            if (TopContour != null)
            {
                TopContour.UpdateGeometry(specimen, probePositioning);
            }

            if (EndContour != null)
            {
                EndContour.UpdateGeometry(specimen, probePositioning);
            }
        }

        /// <summary>
        /// Ensures that the wedge is using default values
        /// </summary>
        public void SetDefaultValues()
        {
            // Throws when Offset is null.
            Angle = 0;
            Delay = 0;
            Offset.Primary = ConventionalWedgeOffset.DefaultPrimaryOffsetInMeter;
        }
    }
}
