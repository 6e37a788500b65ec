/*
 * Groups a pulser and a receiver transducer with either a single wedge or a dual wedge. Derived
 * flags classify the probe from the pulser's configuration type and from how the element numbers
 * and wiring axis run. The copy constructor deep-copies the transducers and wedges but shares the
 * shape, and equality walks the parts in turn through their own Equals. SetFrequency and
 * UpdateGeometry pass the call on to whichever parts are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    ///     Phased array probe, identified by its transducers and wedge.
    /// </summary>
    [Serializable]
    public class PhasedArrayProbe : IPhasedArrayProbe, IEquatable<IPhasedArrayProbe>, IEquatable<PhasedArrayProbe>
    {
        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableSolid _shape;

        /// <inheritdoc/>
        public TransducerOrientation Orientation { get; set; }

        /// <inheritdoc/>
        IPhasedArrayTransducer IPhasedArrayProbe.Pulser => Pulser;

        /// <inheritdoc/>
        IPhasedArrayTransducer IPhasedArrayProbe.Receiver => Receiver;

        /// <inheritdoc/>
        IPhasedArrayWedge IPhasedArrayProbe.Wedge => Wedge;

        /// <inheritdoc/>
        IPhasedArrayDualWedge IPhasedArrayProbe.DualWedge => DualWedge;

        /// <inheritdoc/>
        public ProbeType ProbeType { get; set; }

        /// <summary>
        /// Pulser transducer.
        /// </summary>
        public PhasedArrayTransducer Pulser { get; set; }

        /// <summary>
        /// Receiver transducer.
        /// </summary>
        public PhasedArrayTransducer Receiver { get; set; }

        /// <summary>
        /// Phased array wedge for single probes. Dual probes contains its wedge information inside the transducers
        /// </summary>
        public PhasedArrayWedge Wedge { get; set; }

        /// <summary>
        /// Dual wedge information for dual probes.
        /// </summary>
        public PhasedArrayDualWedge DualWedge { get; set; }

        /// <summary>
        /// Is the wedge of this probe an integrated wedge, instead of an external wedge (XW)
        /// </summary>
        public bool IsIntegratedWedge { get; set; }

        /// <inheritdoc/>
        [XmlIgnore]
        public ITransformableSolid Shape
        {
            // Shape is kept in a NonSerialized field behind an XmlIgnore property, so it is absent
            // after deserialization until it is set again.
            get
            {
                return _shape;
            }
            set
            {
                _shape = value;
            }
        }

		/// <inheritdoc/>
		[XmlIgnore]
		public ProbeConfigurationType ProbeConfigurationType => Pulser.ProbeConfigurationType;

		/// <inheritdoc/>
		[XmlIgnore]
		public bool AreElementsNonContiguous =>
			GetAreElementsNonContiguous(Pulser.Elements) || GetAreElementsNonContiguous(Receiver.Elements);

		/// <inheritdoc/>
		[XmlIgnore]
		public bool AreElementsAlongSecondaryAxis =>
			GetAreElementsAlongSecondaryAxis(Pulser.Elements) || GetAreElementsAlongSecondaryAxis(Receiver.Elements);

		/// <inheritdoc/>
		[XmlIgnore]
        public bool IsProbeDlcOdd => 
            ProbeConfigurationType == ProbeConfigurationType.DLC && AreElementsNonContiguous;

        /// <inheritdoc/>
        [XmlIgnore]
        public bool IsProbeDmaSm =>
            (ProbeConfigurationType == ProbeConfigurationType.DMA || ProbeConfigurationType == ProbeConfigurationType.SM) && AreElementsAlongSecondaryAxis;

        /// <inheritdoc/>
		[XmlIgnore]
        public bool IsProbeDma =>
            (ProbeConfigurationType == ProbeConfigurationType.DMA || ProbeConfigurationType == ProbeConfigurationType.SM) && GetElementsQuantityInSecondaryAxis() > 1;
        
        /// <summary>
        ///     Default parameter less constructor. Used by the serializer.
        /// </summary>
        public PhasedArrayProbe()
        {
        }

        /// <summary>
        /// Reconstructs a probe based on another instance.
        /// </summary>
        /// <param name="probe">The probe.</param>
        public PhasedArrayProbe(IPhasedArrayProbe probe)
        {
            // Each part is rebuilt through its own copy constructor, so edits to the copy do not
            // reach the source's transducers or wedges; a null part stays null.
            Orientation = probe.Orientation;
            Pulser = probe.Pulser == null ? null : new PhasedArrayTransducer(probe.Pulser);
            Receiver = probe.Receiver == null ? null : new PhasedArrayTransducer(probe.Receiver);
            Wedge = probe.Wedge == null ? null : new PhasedArrayWedge(probe.Wedge);
            DualWedge = probe.DualWedge == null ? null : new PhasedArrayDualWedge(probe.DualWedge);
            ProbeType = probe.ProbeType;
            IsIntegratedWedge = probe.IsIntegratedWedge;
            // The shape is assigned by reference and shared with the source probe.
            Shape = probe.Shape;
        }

        public bool Equals(IPhasedArrayProbe other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (!Orientation.Equals(other.Orientation))
            {
                return false;
            }

            // The static Equals treats two nulls as a match and otherwise calls the part's
            // overridden Equals, which compares against the interface-typed value from other.
            // Shape takes no part in this comparison.
            if (!Equals(Pulser, other.Pulser))
            {
                return false;
            }

            if (!Equals(Receiver, other.Receiver))
            {
                return false;
            }

            if (!Equals(Wedge, other.Wedge))
            {
                return false;
            }

            if (!Equals(DualWedge, other.DualWedge))
            {
                return false;
            }

            if (!Equals(IsIntegratedWedge, other.IsIntegratedWedge))
            {
                return false;
            }

            if (!Equals(ProbeType, other.ProbeType))
            {
                return false;
            }

            return true;
        }

        public bool Equals(PhasedArrayProbe other)
        {
            return Equals((IPhasedArrayProbe)other);
        }


        public override bool Equals(object obj)
        {
            return Equals(obj as IPhasedArrayProbe);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Fields are folded in by multiplying by 397 and XORing, with overflow wrapping
                // under unchecked; null parts contribute 0.
                int hashCode = (int) Orientation;
                hashCode = (hashCode*397) ^ (int) ProbeType;
                hashCode = (hashCode*397) ^ (Pulser != null ? Pulser.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Receiver != null ? Receiver.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Wedge != null ? Wedge.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (DualWedge != null ? DualWedge.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ IsIntegratedWedge.GetHashCode();
                return hashCode;
            }
        }

        /// <inheritdoc/>
        public void SetFrequency(double frequency)
        {
            // The value goes through each transducer's InspectionFrequency setter. For a
            // transducer with the unknown model and the default serie, that setter also sets
            // ProbeFrequency to the same value.
            if (Pulser != null)
            {
                Pulser.InspectionFrequency = frequency;
            }
            if (Receiver != null)
            {
                Receiver.InspectionFrequency = frequency;
            }
        }

        /// <summary>
        /// Updates the geometry of elements contained in this probe.
        /// </summary>
        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            // The probe shape is updated first, then the wedges, then the transducers; null parts
            // are skipped.
            Shape?.UpdateGeometry(specimen, probePositioning);
            Wedge?.UpdateGeometry(specimen, probePositioning);
            DualWedge?.UpdateGeometry(specimen, probePositioning);
            Pulser?.UpdateGeometry(specimen, probePositioning);
            Receiver?.UpdateGeometry(specimen, probePositioning);
        }

        // Generic check helpers
        private static bool GetAreElementsNonContiguous(IEnumerable<PhasedArrayElement> elements)
        {
            // Walks the elements in stored order and reports a gap as soon as a number is not
            // exactly one more than the one before it. Numbers 3, 4, 6 return true at 6, and 5, 4
            // return true because 4 - 5 is -1. Zero or one element returns false.
            PhasedArrayElement previous = null;
            // A null element list throws here, so AreElementsNonContiguous needs both the pulser
            // and the receiver element lists to be set.
            foreach (var element in elements)
            {
                if (previous != null && element.Number - previous.Number != 1)
                {
                    return true;
                }

                previous = element;
            }

            return false;
        }

        private static bool GetAreElementsAlongSecondaryAxis(IEnumerable<IPhasedArrayElement> elements)
        {
            // The list copy is handed to ElementsUtils.GetWiringAxis, and only a Secondary result
            // counts as lying along the secondary axis. A null sequence is passed on as null.
            return ElementsUtils.GetWiringAxis(elements?.ToList()) == WiringAxis.Secondary;
        }

        private int GetElementsQuantityInSecondaryAxis()
        {
            // Reads the pulser's secondary axis only. IsProbeDma needs more than one element
            // there, so a quantity of 2 qualifies and 1 does not.
            return Pulser.SecondaryAxis.ElementQuantity;
        }
    }
}
