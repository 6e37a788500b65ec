/*
 * Describes a conventional transducer by model, series, identifier and two frequencies. It has a
 * slot for a rectangular element and one for a round element, plus runtime geometry (a solid and
 * side, top and end contours) kept out of XML and binary serialization. A transducer whose Model
 * is "Unknown" and Serie is "Default" counts as unknown, and for it every InspectionFrequency
 * assignment is mirrored into ProbeFrequency. The copy constructor deep-copies both elements and
 * takes the source's geometry objects. UpdateGeometry pushes a specimen and positioning into each
 * geometry object that is set.
 */
using System;
using BaseUtil.Net.Geometry;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.Conventional
{
    [Serializable]
    public class ConventionalTransducer : IConventionalTransducer, IEquatable<ConventionalTransducer>
    {
        public string Model { get; set; }

        public string Serie { get; set; }

        public string UserDefinedIdentifier { get; set; }

        public ConventionalRectangularElement RectangularElement { get; set; }

        public ConventionalRoundElement RoundElement { get; set; }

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
        /// Backing field for InspectionFrequency. Writing it directly skips the mirroring into
        /// ProbeFrequency that the property setter performs.
        /// </summary>
        private double _inspectionFrequency;

        public double InspectionFrequency
        {
            get { return _inspectionFrequency; }
            set
            {
                _inspectionFrequency = value;

                // Same test as IsUnknown: only an unknown transducer follows the inspection
                // frequency, and a catalogued one keeps its own ProbeFrequency. Model and Serie
                // are read at assignment time, so they must be set before InspectionFrequency.
                if (Model == "Unknown" && Serie == "Default")
                {
                    ProbeFrequency = _inspectionFrequency;
                }
            }
        }

        public double ProbeFrequency { get; set; }

        IConventionalRectangularElement IConventionalTransducer.RectangularElement
        {
            get { return RectangularElement; }
        }

        IConventionalRoundElement IConventionalTransducer.RoundElement
        {
            get { return RoundElement; }
        }

        public ConventionalTransducer() { }

        public ConventionalTransducer(IConventionalTransducer transducer)
        {
            Model = transducer.Model;
            Serie = transducer.Serie;
            UserDefinedIdentifier = transducer.UserDefinedIdentifier;
            // Model and Serie are already set, so for an unknown transducer this also writes
            // ProbeFrequency. The next line then overwrites it with the source's own
            // ProbeFrequency.
            InspectionFrequency = transducer.InspectionFrequency;
            ProbeFrequency = transducer.ProbeFrequency;
            RectangularElement = transducer.RectangularElement == null ? null : new ConventionalRectangularElement(transducer.RectangularElement);
            RoundElement = transducer.RoundElement == null ? null : new ConventionalRoundElement(transducer.RoundElement);

            Shape = transducer.Shape;
            SideContour = transducer.SideContour;
            TopContour = transducer.TopContour;
            EndContour = transducer.EndContour;
        }

        public bool IsUnknown()
        {
            return Model == "Unknown" && Serie == "Default";
        }

        public bool Equals(IConventionalTransducer other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ProbeFrequency and the geometry objects are not compared, so two transducers that
            // differ only in those are equal.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(UserDefinedIdentifier, other.UserDefinedIdentifier) &&
                   Comparison.AreApproximatelyEqual(InspectionFrequency, other.InspectionFrequency) &&
                   Equals(RectangularElement, other.RectangularElement) && Equals(RoundElement, other.RoundElement);
        }

        public bool Equals(ConventionalTransducer other)
        {
            return Equals((IConventionalTransducer) other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IConventionalTransducer);
        }

        /// <summary>
        /// Only fields that Equals also compares are hashed, and each null reference adds 0.
        /// InspectionFrequency is compared with a tolerance and is left out of the hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Model != null ? Model.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Serie != null ? Serie.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (UserDefinedIdentifier != null ? UserDefinedIdentifier.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (RectangularElement != null ? RectangularElement.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (RoundElement != null ? RoundElement.GetHashCode() : 0);

                return hashCode;
            }
        }

        /// <summary>
        /// Members that are null are skipped, so a transducer with no geometry loaded does nothing
        /// here.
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
