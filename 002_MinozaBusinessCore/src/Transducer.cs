/*
 * An abstract serializable transducer holding its identity (model, series, user identifier), two
 * frequencies and four optional geometry pieces: a solid shape and side, top and end contours. The
 * geometry fields are marked NonSerialized and the properties XmlIgnore, so they are left out of
 * both serializations. Model "Unknown" with series "Default" marks an unknown transducer, for
 * which setting InspectionFrequency also sets ProbeFrequency. UpdateGeometry passes the specimen
 * and probe positioning to each geometry piece that is set.
 */
using System;
using System.Xml.Serialization;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore
{
    [Serializable]
    public abstract class Transducer : ITransducer, IGeometricObject
    {
        [NonSerialized]
        private ITransformableSolid? _shape;

        [NonSerialized]
        private ITransformableContour? _sideContour;

        [NonSerialized]
        private ITransformableContour? _topContour;

        [NonSerialized]
        private ITransformableContour? _endContour;

        /// <summary>
        /// A backing field is needed because the setter has a side effect on ProbeFrequency.
        /// </summary>
        private double _inspectionFrequency;

        public string Model { get; set; }

        public string Serie { get; set; }

        public string UserDefinedIdentifier { get; set; }

        public double InspectionFrequency
        {
            get
            {
                return _inspectionFrequency;
            }
            set
            {
                _inspectionFrequency = value;
                // Example: for an unknown transducer, setting 5.0 makes both frequencies 5.0. For
                // any other model or series, only the inspection frequency changes.
                if (Model == "Unknown" && Serie == "Default")
                {
                    ProbeFrequency = _inspectionFrequency;
                }
            }
        }

        public double ProbeFrequency { get; set; }

        [XmlIgnore]
        public ITransformableSolid? Shape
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

        [XmlIgnore]
        public ITransformableContour? SideContour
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

        [XmlIgnore]
        public ITransformableContour? TopContour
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

        [XmlIgnore]
        public ITransformableContour? EndContour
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

        protected Transducer()
        {
        }

        /// <summary>
        /// Model and Serie are copied before InspectionFrequency, so its setter tests the copied
        /// identity. ProbeFrequency is assigned afterwards and ends up equal to the source's value.
        /// </summary>
        protected Transducer(ITransducer transducer)
        {
            Model = transducer.Model;
            Serie = transducer.Serie;
            UserDefinedIdentifier = transducer.UserDefinedIdentifier;
            InspectionFrequency = transducer.InspectionFrequency;
            ProbeFrequency = transducer.ProbeFrequency;
            Shape = transducer.Shape;
            SideContour = transducer.SideContour;
            TopContour = transducer.TopContour;
            EndContour = transducer.EndContour;
        }

        /// <summary>
        /// Uses the same test as the InspectionFrequency setter.
        /// </summary>
        public bool IsUnknown => Model == "Unknown" && Serie == "Default";

        /// <summary>
        /// Pieces that are null are skipped.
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
