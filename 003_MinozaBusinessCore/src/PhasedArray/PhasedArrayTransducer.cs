/*
 * Describes one phased array transducer: its identification, frequencies, elevation, the layouts
 * of its two axes, its element list and its geometry objects. Setting InspectionFrequency can also
 * change ProbeFrequency for an unknown default model, so the copy constructor assigns Model and
 * Serie before it and ProbeFrequency after it. Equality compares identification, elevation,
 * inspection frequency, date, axes and elements in order, and leaves out geometry, ProbeFrequency
 * and ProbeConfigurationType. UpdateGeometry refreshes the geometry from a specimen and a probe
 * positioning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;
using Minoza.ModelAdapter.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    ///     Phased array transducer.
    /// </summary>
    [Serializable]
    public class PhasedArrayTransducer : IPhasedArrayTransducer, IEquatable<IPhasedArrayTransducer>, IEquatable<PhasedArrayTransducer>
    {
        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableSolid _shape;

        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableContour _sideContour;

        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableContour _topContour;

        /// <inheritdoc/>
        [NonSerialized]
        private ITransformableContour _endContour;

        /// <summary>
        /// Backing field for InspectionFrequency, which GetHashCode also reads directly.
        /// </summary>
        private double _inspectionFrequency;

        /// <summary>
        /// The RM Tip #241952 requested resolution
        /// </summary>
        internal const double DistanceResolution = 1E-6;

		/// <summary>
		/// Default elevation value for the transducers in case if is not with the PSU/PSI configured elevation value.
		/// </summary>
		public const double DefaultElevationValue = 2E-6;

		/// <inheritdoc/>
		public string Model { get; set; }

        /// <inheritdoc/>
        public string Serie { get; set; }

        /// <inheritdoc/>
        public string Housing { get; set; }

        /// <inheritdoc/>
        public string UserDefinedIdentifier { get; set; }

        /// <inheritdoc/>
        public DateTime ProgrammationDate { get; set; }

        /// <inheritdoc/>
        public double InspectionFrequency
        {
            get
            {
                return _inspectionFrequency;
            }
            set
            {
                _inspectionFrequency = value;

                // Only a transducer whose Model is PhasedArrayAdapterInformation.UnknownModel and
                // whose Serie is exactly "Default" keeps ProbeFrequency equal to the inspection
                // frequency. Setting 5 on such a transducer makes both values 5, while any other
                // transducer keeps its own ProbeFrequency.
                if (Model == PhasedArrayAdapterInformation.UnknownModel && Serie == "Default")
                {
                    ProbeFrequency = _inspectionFrequency;
                }
            }
        }

        /// <inheritdoc/>
        public double ProbeFrequency { get; set; }

        /// <inheritdoc/>
        public double Elevation { get; set; }

        /// <inheritdoc/>
        IPhasedArrayAxisLayout IPhasedArrayTransducer.PrimaryAxis => PrimaryAxis;

        /// <inheritdoc/>
        IPhasedArrayAxisLayout IPhasedArrayTransducer.SecondaryAxis => SecondaryAxis;

        /// <inheritdoc/>
        IReadOnlyList<IPhasedArrayElement> IPhasedArrayTransducer.Elements => Elements;

        /// <summary>
        /// Primary axis information.
        /// </summary>
        public PhasedArrayAxisLayout PrimaryAxis { get; set; }

        /// <summary>
        /// Secondary axis information.
        /// </summary>
        public PhasedArrayAxisLayout SecondaryAxis { get; set; }

        /// <summary>
        /// Elements of the transducer.
        /// </summary>
        public List<PhasedArrayElement> Elements { get; set; }

        /// <summary>
        /// <see cref="ProbeConfigurationType"/> of the transducer.
        /// </summary>
        [XmlIgnore]
        public ProbeConfigurationType ProbeConfigurationType { get; set; }

        /// <inheritdoc/>
        [XmlIgnore]
        public ITransformableSolid Shape
        {
            // Shape and the contours sit in NonSerialized fields behind XmlIgnore properties, so
            // serialization drops them, and they stay null after deserialization until assigned.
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
        public ITransformableContour SideContour
        {
            get
            {
                return _sideContour;
            }
            set
            {
                _sideContour = value;
            }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public ITransformableContour TopContour
        {
            get
            {
                return _topContour;
            }
            set
            {
                _topContour = value;
            }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public ITransformableContour EndContour
        {
            get
            {
                return _endContour;
            }
            set
            {
                _endContour = value;
            }
        }

        /// <summary>
        ///     Default parameter less constructor. Used by the serializer.
        /// </summary>
        public PhasedArrayTransducer()
        {
        }

        /// <summary>
        /// Reconstructs a transducer based on another instance.
        /// </summary>
        /// <param name="transducer">The transducer.</param>
        public PhasedArrayTransducer(IPhasedArrayTransducer transducer)
        {
            Housing = transducer.Housing;
            Elevation = transducer.Elevation;
            // Model and Serie must be set before InspectionFrequency so that its setter tests the
            // copied identity. ProbeFrequency is then copied explicitly, overwriting any value the
            // setter wrote, so the copy ends with the source's exact ProbeFrequency.
            Model = transducer.Model;
            Serie = transducer.Serie;
            InspectionFrequency = transducer.InspectionFrequency;
            ProbeFrequency = transducer.ProbeFrequency;
            UserDefinedIdentifier = transducer.UserDefinedIdentifier;
            ProgrammationDate = transducer.ProgrammationDate;
            // Axis layouts are copied into new PhasedArrayAxisLayout objects, so the copy owns its
            // own layouts and changes to them do not reach the source.
            PrimaryAxis = transducer.PrimaryAxis == null ? null : new PhasedArrayAxisLayout(transducer.PrimaryAxis);
            SecondaryAxis = transducer.SecondaryAxis == null ? null : new PhasedArrayAxisLayout(transducer.SecondaryAxis);
            // Each element is copied into a new PhasedArrayElement in the same order. A null
            // source list stays null rather than becoming empty, so ElementEquals still sees the
            // copy and the source as equal.
            if (transducer.Elements != null)
            {
                var elements = new List<PhasedArrayElement>();
                foreach (var element in transducer.Elements)
                {
                    elements.Add(new PhasedArrayElement(element));
                }
                Elements = elements;
            }
            else
            {
                Elements = null;
            }
            // Geometry objects are assigned by reference and shared with the source transducer.
            Shape = transducer.Shape;
            SideContour = transducer.SideContour;
            TopContour = transducer.TopContour;
            EndContour = transducer.EndContour;
            ProbeConfigurationType = transducer.ProbeConfigurationType;
        }

        public bool Equals(IPhasedArrayTransducer other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Fields are checked one by one, and the first mismatch returns false. Strings go
            // through the static Equals, where null matches only null.
            if (!Equals(Model, other.Model))
            {
                return false;
            }

            if (!Equals(Serie, other.Serie))
            {
                return false;
            }

            if (!Equals(Housing, other.Housing))
            {
                return false;
            }

            // Elevation and inspection frequency are compared with the default tolerance of
            // Comparison.AreApproximatelyEqual; ProbeFrequency is not compared at all.
            if (!Comparison.AreApproximatelyEqual(Elevation, other.Elevation))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(InspectionFrequency, other.InspectionFrequency))
            {
                return false;
            }

            if (!Equals(UserDefinedIdentifier, other.UserDefinedIdentifier))
            {
                return false;
            }

            // The programming date must match exactly through DateTime.Equals.
            if (!ProgrammationDate.Equals(other.ProgrammationDate))
            {
                return false;
            }

            // Axis layouts compare through the Equals of PhasedArrayAxisLayout, and two null axes
            // count as equal.
            if (!Equals(PrimaryAxis, other.PrimaryAxis))
            {
                return false;
            }

            if (!Equals(SecondaryAxis, other.SecondaryAxis))
            {
                return false;
            }

            if (!ElementEquals(Elements, other.Elements))
            {
                return false;
            }

            return true;
        }

        public bool Equals(PhasedArrayTransducer other)
        {
            return Equals((IPhasedArrayTransducer)other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IPhasedArrayTransducer);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is folded in by multiplying by 397 and XORing, wrapping on overflow
                // under unchecked. Null strings and axes contribute 0.
                var hashCode = _inspectionFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ (Model != null ? Model.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Serie != null ? Serie.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Housing != null ? Housing.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (UserDefinedIdentifier != null ? UserDefinedIdentifier.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ProgrammationDate.GetHashCode();
                hashCode = (hashCode * 397) ^ Elevation.GetHashCode();
                hashCode = (hashCode * 397) ^ (PrimaryAxis != null ? PrimaryAxis.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SecondaryAxis != null ? SecondaryAxis.GetHashCode() : 0);
                // Only the element count is hashed, so two transducers with equal element lists
                // hash the same even when the lists are separate instances.
                hashCode = (hashCode * 397) ^ (Elements != null ? Elements.Count.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Updates the geometry of elements contained in this transducer.
        /// </summary>
        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            // Each geometry object that is present is updated with the same arguments; null ones,
            // as after deserialization, are skipped.
            Shape?.UpdateGeometry(specimen, probePositioning);
            EndContour?.UpdateGeometry(specimen, probePositioning);
            SideContour?.UpdateGeometry(specimen, probePositioning);
            TopContour?.UpdateGeometry(specimen, probePositioning);
        }

        private static bool ElementEquals(IReadOnlyList<IPhasedArrayElement> first, IReadOnlyList<IPhasedArrayElement> second)
        {
            // Two null lists count as equal.
            if (first == null && second == null)
            {
                return true;
            }

            // At this point at least one list is non-null, so a null on either side means the
            // lists are unequal.
            if ((first != null && second == null) || (first == null))
            {
                return false;
            }

            // Compares element by element in order through each element's Equals, so lists of
            // different length or order differ: numbers 1, 2 against 2, 1 return false.
            return first.SequenceEqual(second);
        }
    }
}
