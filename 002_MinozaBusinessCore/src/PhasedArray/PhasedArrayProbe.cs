/*
 * Assembles a phased-array probe from a pulser, a receiver and a wedge. Its configuration flags
 * come from the pulser's configuration type, the transducers' element numbering and the pulser's
 * secondary-axis layout. The copy constructor rebuilds each part through that part's copy
 * constructor, choosing a dual or single wedge by the interface the source wedge implements.
 * Equality compares the parts and plain values through their own Equals and ignores Shape.
 * SetFrequency and UpdateGeometry pass the same call on to each part that is present.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Diagnostics.Contracts;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Probe;

    [Serializable]
    public class PhasedArrayProbe : IPhasedArrayProbe, IEquatable<IPhasedArrayProbe>, IEquatable<PhasedArrayProbe>
    {
        /// <summary>
        /// As in PhasedArrayElement, the solid is skipped by binary and XML serialization and by
        /// equality, so a deserialized probe has no Shape until one is set.
        /// </summary>
        [NonSerialized]
        private ITransformableSolid _shape;

        public TransducerOrientation Orientation
        {
            get; set;
        }

        /// <summary>
        /// Explicit interface members hand back the concrete properties, so callers through IProbe
        /// or IPhasedArrayProbe see the same objects.
        /// </summary>
        ITransducer Minoza.BusinessCore.IProbe.Pulser
        {
            get
            {
                return this.Pulser;
            }
        }

        IWedge Minoza.BusinessCore.IProbe.Wedge
        {
            get
            {
                return this.Wedge;
            }
        }

        IPhasedArrayTransducer IPhasedArrayProbe.Pulser
        {
            get
            {
                return this.Pulser;
            }
        }

        IPhasedArrayTransducer IPhasedArrayProbe.Receiver
        {
            get
            {
                return this.Receiver;
            }
        }

        IPhasedArrayWedge IPhasedArrayProbe.Wedge
        {
            get
            {
                return this.Wedge;
            }
        }

        public ProbeType ProbeType
        {
            get; set;
        }

        public PhasedArrayTransducer Pulser
        {
            get; set;
        }

        public PhasedArrayTransducer Receiver
        {
            get; set;
        }

        public PhasedArrayWedgeBase Wedge
        {
            get; set;
        }

        public bool IsIntegratedWedge
        {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnore]
        public ITransformableSolid Shape
        {
            get
            {
                return _shape;
            }

            set
            {
                _shape = value;
            }
        }

        /// <summary>
        /// Read from the pulser rather than stored. A probe with no Pulser throws
        /// NullReferenceException here and in every flag below that reads it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ProbeConfigurationType ProbeConfigurationType
        {
            get
            {
                return this.Pulser.ProbeConfigurationType;
            }
        }

        /// <summary>
        /// True when either transducer's element numbers skip or step backward anywhere. Receiver
        /// is read only when the pulser's list is contiguous.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool AreElementsNonContiguous
        {
            get
            {
                return GetAreElementsNonContiguous(this.Pulser.Elements) ||
                    GetAreElementsNonContiguous(this.Receiver.Elements);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool AreElementsAlongSecondaryAxis
        {
            get
            {
                return GetAreElementsAlongSecondaryAxis(this.Pulser.Elements) ||
                    GetAreElementsAlongSecondaryAxis(this.Receiver.Elements);
            }
        }

        /// <summary>
        /// Pulser elements numbered 1, 3, 5 give true on a DualLinearCorrosion probe; 1, 2, 3 on
        /// both transducers gives false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsProbeDlcOdd
        {
            get
            {
                return this.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion &&
                    this.AreElementsNonContiguous;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsProbeDlc
        {
            get
            {
                return this.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion;
            }
        }

        /// <summary>
        /// Differs from IsProbeDma only in its second test. Here it asks whether the elements are
        /// wired along the secondary axis, while IsProbeDma asks whether the pulser's secondary
        /// axis holds more than one element.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsProbeDmaSm
        {
            get
            {
                return (this.ProbeConfigurationType == ProbeConfigurationType.SingleLinearArray ||
                    this.ProbeConfigurationType == ProbeConfigurationType.DualMatrixArray) &&
                    this.AreElementsAlongSecondaryAxis;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsProbeDma
        {
            get
            {
                return (this.ProbeConfigurationType == ProbeConfigurationType.SingleLinearArray ||
                    this.ProbeConfigurationType == ProbeConfigurationType.DualMatrixArray) &&
                    this.GetElementsQuantityInSecondaryAxis() > 1;
            }
        }

        /// <summary>
        /// Looks only at the pulser's secondary-axis count, whatever the configuration type: 2 or
        /// more gives true, and 1 or 0 gives false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSingleOrDualMatrixProbe
        {
            get
            {
                return this.GetElementsQuantityInSecondaryAxis() > 1;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsContactWedge
        {
            get
            {
                // A probe without a wedge reports false instead of throwing.
                return this.Wedge?.IsContact ?? false;
            }
        }

        public PhasedArrayProbe()
        {            
        }

        /// <summary>
        /// Pulser, receiver and wedge become new objects, and null parts stay null. Shape is the
        /// same object as the source's.
        /// </summary>
        public PhasedArrayProbe(IPhasedArrayProbe probe)
        {
            this.Orientation = probe.Orientation;
            this.Pulser = probe.Pulser == null ? null : new PhasedArrayTransducer(probe.Pulser);
            this.Receiver = probe.Receiver == null ? null : new PhasedArrayTransducer(probe.Receiver);            
            this.Wedge = probe.Wedge == null ? null : this.CreateWedge(probe);

            this.ProbeType = probe.ProbeType;
            this.IsIntegratedWedge = probe.IsIntegratedWedge;
            this.Shape = probe.Shape;
        }

        /// <summary>
        /// Returns at the first mismatch. Static Equals treats two null parts as equal and exactly
        /// one null part as unequal.
        /// </summary>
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

            if (!this.Orientation.Equals(other.Orientation))
            {
                return false;
            }

            if (!Equals(this.Pulser, other.Pulser))
            {
                return false;
            }

            if (!Equals(this.Receiver, other.Receiver))
            {
                return false;
            }

            if (!Equals(this.Wedge, other.Wedge))
            {
                return false;
            }

            if (!Equals(this.IsIntegratedWedge, other.IsIntegratedWedge))
            {
                return false;
            }

            if (!Equals(this.ProbeType, other.ProbeType))
            {
                return false;
            }            

            return true;
        }

        public bool Equals(PhasedArrayProbe other)
        {
            return this.Equals(other as IPhasedArrayProbe);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IPhasedArrayProbe);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)this.Orientation;
                hashCode = (hashCode * 397) ^ (int)this.ProbeType;
                hashCode = (hashCode * 397) ^ (this.Pulser != null ? this.Pulser.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Receiver != null ? this.Receiver.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Wedge != null ? this.Wedge.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.IsIntegratedWedge.GetHashCode();

                return hashCode;
            }
        }

        /// <summary>
        /// Writes the frequency to each transducer that is present; with both null the call changes
        /// nothing.
        /// </summary>
        public void SetFrequency(double frequency)
        {
            if (this.Pulser != null)
            {
                this.Pulser.InspectionFrequency = frequency;
            }

            if (this.Receiver != null)
            {
                this.Receiver.InspectionFrequency = frequency;
            }
        }

        /// <summary>
        /// Each part is skipped when null, so a probe holding only a wedge still updates that
        /// wedge.
        /// </summary>
        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            this.Shape?.UpdateGeometry(specimen, probePositioning);

            this.Wedge?.UpdateGeometry(specimen, probePositioning);

            this.Pulser?.UpdateGeometry(specimen, probePositioning);

            this.Receiver?.UpdateGeometry(specimen, probePositioning);
        }

        /// <summary>
        /// Compares each Number with the one before it, in stored order. For 4, 5, 7 the result is
        /// true at 7, because 7 - 5 = 2. For 5, 4 it is also true, because the step is -1. An empty
        /// or one-element list gives false, and a null list throws.
        /// </summary>
        private static bool GetAreElementsNonContiguous(IReadOnlyList<IPhasedArrayElement> elements)
        {
            IPhasedArrayElement previousElement = null;
            foreach (IPhasedArrayElement element in elements)
            {
                if (previousElement != null && (element.Number - previousElement.Number != 1))
                {
                    return true;
                }

                previousElement = element;
            }

            return false;
        }

        private static bool GetAreElementsAlongSecondaryAxis(IEnumerable<IPhasedArrayElement> elements)
        {
            return ElementsUtils.GetWiringAxis(elements?.ToList()) == WiringAxis.Secondary;
        }

        /// <summary>
        /// Reads the pulser only; a null Pulser or SecondaryAxis throws NullReferenceException.
        /// </summary>
        private int GetElementsQuantityInSecondaryAxis()
        {
            return this.Pulser.SecondaryAxis.ElementQuantity;
        }

        /// <summary>
        /// A source implementing IPhasedArrayDualWedge yields a PhasedArrayDualWedge copy. Anything
        /// else is cast to IPhasedArraySingleWedge, so a wedge implementing neither throws
        /// InvalidCastException.
        /// </summary>
        private PhasedArrayWedgeBase CreateWedge(IPhasedArrayProbe probe)
        {
            IPhasedArrayDualWedge phasedArrayDualWedge = probe.Wedge as IPhasedArrayDualWedge;
            if (phasedArrayDualWedge == null)
            {
                return new PhasedArrayWedge((IPhasedArraySingleWedge)(probe.Wedge));
            }
            else
            {
                return new PhasedArrayDualWedge(phasedArrayDualWedge);
            }
        }
    }
}
