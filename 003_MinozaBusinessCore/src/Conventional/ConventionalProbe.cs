/*
 * Models a conventional probe as a pulser transducer plus a wedge, with a configuration type, an
 * integrated-wedge flag and a runtime solid. The copy constructor deep-copies the pulser and wedge
 * through their own copy constructors, so editing the copy's parts leaves the source's parts
 * alone, but it assigns the source's Shape object itself. Equality and hashing cover the pulser,
 * wedge, configuration type and flag, and ignore Shape. UpdateGeometry hands a specimen and
 * positioning first to the probe's shape, then to the wedge, then to the pulser, and skips any
 * that are null.
 */
using System;
using BaseUtil.Net.Geometry;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
    [Serializable]
    public class ConventionalProbe : IConventionalProbe, IEquatable<ConventionalProbe>
    {
        public ConventionalTransducer Pulser { get; set; }

        public ConventionalWedge Wedge { get; set; }

        /// <summary>
        /// Shape holds runtime state. XmlIgnore keeps it out of XML and the NonSerialized backing
        /// field keeps it out of binary serialization, so it is null after loading until it is set
        /// again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ITransformableSolid Shape
        {
            get => _shape;
            set=> _shape = value;
        }

        [NonSerialized]
        private ITransformableSolid _shape;

        public ProbeConfigurationType ProbeConfigurationType { get; set; }

        public bool IsIntegratedWedge { get; set; }

        IConventionalTransducer IConventionalProbe.Pulser
        {
            get { return Pulser; }
        }

        IConventionalWedge IConventionalProbe.Wedge
        {
            get { return Wedge; }
        }

        public ConventionalProbe() { }

        public ConventionalProbe(IConventionalProbe probe)
        {
            Pulser = probe.Pulser == null ? null : new ConventionalTransducer(probe.Pulser);
            Wedge = probe.Wedge == null ? null : new ConventionalWedge(probe.Wedge);
            ProbeConfigurationType = probe.ProbeConfigurationType;
            IsIntegratedWedge = probe.IsIntegratedWedge;

            Shape = probe.Shape;
        }

        public bool Equals(IConventionalProbe other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both parts compare through their own Equals(object) overrides, and a null pulser or
            // wedge matches only another null.
            return Equals(Pulser, other.Pulser) && Equals(Wedge, other.Wedge) && Equals(IsIntegratedWedge, other.IsIntegratedWedge) && Equals(ProbeConfigurationType, other.ProbeConfigurationType);
        }

        public bool Equals(ConventionalProbe other)
        {
            return Equals((IConventionalProbe)other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IConventionalProbe);
        }

        public override int GetHashCode()
        {
            unchecked 
            {
                var hashCode = (Pulser != null ? Pulser.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Wedge != null ? Wedge.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)ProbeConfigurationType;
                hashCode = (hashCode * 397) ^ IsIntegratedWedge.GetHashCode();

                return hashCode;
            }
        }

        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            Shape?.UpdateGeometry(specimen, probePositioning);
            Wedge?.UpdateGeometry(specimen, probePositioning);
            Pulser?.UpdateGeometry(specimen, probePositioning);
        }
    }
}
