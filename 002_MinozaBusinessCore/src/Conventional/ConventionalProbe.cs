/*
 * Holds one conventional probe: a transducer, a wedge, a configuration type and an
 * integrated-wedge flag, plus a 3D shape that is excluded from both binary and XML serialization.
 * The copy constructor rebuilds the transducer and wedge through their own copy constructors but
 * shares the shape reference. Equality and hashing use the transducer, wedge, flag and
 * configuration type, never the shape. UpdateGeometry passes the specimen and positioning to the
 * shape, wedge and transducer, skipping any that are null.
 */
using System;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    ///     Conventional probe.
    /// </summary>
    [Serializable]
    public class ConventionalProbe : IConventionalProbe
    {
        [NonSerialized]
        private ITransformableSolid _shape;

        /// <summary>
        /// Explicit interface members return the concrete properties, so callers through either
        /// interface see the same instances.
        /// </summary>
        ITransducer IProbe.Pulser { get { return Pulser; } }

        IWedge IProbe.Wedge { get { return Wedge; } }

        IConventionalTransducer IConventionalProbe.Pulser { get { return Pulser; } }

        IConventionalWedge IConventionalProbe.Wedge { get { return Wedge; } }

        public ConventionalTransducer Pulser { get; set; }

        public ConventionalWedge Wedge { get; set; }

        public ProbeConfigurationType ProbeConfigurationType { get; set; }

        public bool IsIntegratedWedge { get; set; }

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
        ///     Initializes a new instance of the <see cref="ConventionalProbe"/> class.
        /// </summary>
        public ConventionalProbe()
        {

        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConventionalProbe"/> class.
        /// </summary>
        public ConventionalProbe(IConventionalProbe probe)
        {
            // A null transducer or wedge stays null instead of being copied.
            Pulser = probe.Pulser == null ? null : new ConventionalTransducer(probe.Pulser);
            Wedge = probe.Wedge == null ? null : new ConventionalWedge(probe.Wedge);
            ProbeConfigurationType = probe.ProbeConfigurationType;
            IsIntegratedWedge = probe.IsIntegratedWedge;
            // The shape is not copied, so both probes share one shape object.
            Shape = probe.Shape;
        }

        public bool Equals(IConventionalProbe other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                Equals(Pulser, other.Pulser) &&
                Equals(Wedge, other.Wedge) &&
                Equals(IsIntegratedWedge, other.IsIntegratedWedge) &&
                Equals(ProbeConfigurationType, other.ProbeConfigurationType);
        }

        public bool Equals(ConventionalProbe other)
        {
            return Equals((IConventionalProbe)other);
        }

        public override bool Equals(object obj)
        {
            // An object that is not an IConventionalProbe casts to null, and the interface
            // overload then returns false.
            return Equals(obj as IConventionalProbe);
        }

        public override int GetHashCode()
        {
            // Hashes the same four fields that equality compares, so changing the shape alters
            // neither equality nor the hash.
            return (((Pulser != null ? Pulser.GetHashCode() : 0) * 397 ^
                (Wedge != null ? Wedge.GetHashCode() : 0)) * 397 ^
                (int)ProbeConfigurationType) * 397 ^
                IsIntegratedWedge.GetHashCode();
        }

        /// <summary>
        /// Shape, wedge and transducer are each updated independently, so one null part does not
        /// stop the others.
        /// </summary>
        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            if (Shape != null)
            {
                Shape.UpdateGeometry(specimen, probePositioning);
            }
    
            if (Wedge != null)
            {
                Wedge.UpdateGeometry(specimen, probePositioning);
            }

            if (Pulser != null)
            {
                Pulser.UpdateGeometry(specimen, probePositioning);
            }
        }
    }
}
