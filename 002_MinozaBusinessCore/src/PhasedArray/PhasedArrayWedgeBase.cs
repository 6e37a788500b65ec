/*
 * Holds the data shared by phased-array wedge types in an XML-serializable form and updates the
 * wedge's geometry against a specimen. The XmlInclude attributes let XmlSerializer write and read
 * PhasedArrayWedge and PhasedArrayDualWedge through this base type. The geometry objects and
 * derived flags are excluded from serialization. The copy constructor takes its values from any
 * IPhasedArrayWedge.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;
    using System.Xml.Serialization;

    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Probe;

    [Serializable]
    [XmlInclude(typeof(PhasedArrayWedge))]
    [XmlInclude(typeof(PhasedArrayDualWedge))]
    public abstract class PhasedArrayWedgeBase : IPhasedArrayWedge
    {
        [XmlIgnore]
        public abstract bool IsDual { get; }

        public string Model { get; set; }

        public string Serie { get; set; }

        public string UserDefinedIdentifier { get; set; }

        public double Angle { get; set; }

        public double Height { get; set; }

        public double Length { get; set; }

        public double Width { get; set; }

        public double Velocity { get; set; }

        public WedgePartType WedgePart { get; set; }

        public double PartDiameter { get; set; }

        /// <summary>
        /// The interface sees the same PhasedArrayWedgeOffset instance that the serialized Offset
        /// property holds.
        /// </summary>
        IPhasedArrayWedgeOffset IPhasedArrayWedge.Offset => this.Offset;

        public PhasedArrayWedgeOffset Offset { get; set; }

        [XmlIgnore]
        public ITransformableSolid Shape { get; set; }

        [XmlIgnore]
        public ITransformableContour SideContour { get; set; }

        [XmlIgnore]
        public ITransformableContour TopContour { get; set; }

        [XmlIgnore]
        public ITransformableContour EndContour { get; set; }

        /// <summary>
        /// An exact, case-sensitive match on Model. Model must be set, because a null Model throws
        /// here.
        /// </summary>
        [XmlIgnore]
        public bool IsContact => this.Model.Equals("Contact");

        protected PhasedArrayWedgeBase()
        {
        }

        protected PhasedArrayWedgeBase(IPhasedArrayWedge wedge)
        {
            this.Model = wedge.Model;
            this.Serie = wedge.Serie;
            this.UserDefinedIdentifier = wedge.UserDefinedIdentifier;
            this.Angle = wedge.Angle;
            this.Height = wedge.Height;
            this.Length = wedge.Length;
            this.Width = wedge.Width;
            this.Velocity = wedge.Velocity;
            this.PartDiameter = wedge.PartDiameter;
            this.WedgePart = wedge.WedgePart;
            // Offset gets its own copy, while Shape and the three contours below are assigned as
            // they are, so both wedges refer to the same geometry objects.
            this.Offset = (wedge.Offset == null) ? null : new PhasedArrayWedgeOffset(wedge.Offset);
            this.Shape = wedge.Shape;
            this.SideContour = wedge.SideContour;
            this.TopContour = wedge.TopContour;
            this.EndContour = wedge.EndContour;
        }

        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            // Each geometry member is updated only when present; null members are skipped.
            this.Shape?.UpdateGeometry(specimen, probePositioning);
            this.EndContour?.UpdateGeometry(specimen, probePositioning);
            this.SideContour?.UpdateGeometry(specimen, probePositioning);
            this.TopContour?.UpdateGeometry(specimen, probePositioning);
        }
    }
}
