/*
 * Keeps the editable settings of a conventional transducer as observable, bounded and choice
 * values. It checks existing transducers against fixed limits and the frequency limits passed to
 * the constructor, and it builds ConventionalTransducer objects from the current settings. Each
 * value's callback raises Changed, with true when the change affects geometry. Initialize loads an
 * existing transducer while notifications are held back, then raises one Changed(true).
 * BuildResult reads the values and WedgeTransform when it is called. It builds solids and contours
 * lazily on first access, and calls TransformDelegate at most once for each built transducer.
 */
namespace Minoza.BusinessCore.Conventional
{
    using System;
    using System.Collections.Generic;
    using Minoza.BusinessCore.Capabilities;
    using Minoza.Model.Probe;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value;
    using FoundationCLI.Geometry3D;
    using BaseUtil.Net.Value.Builder;
    using System.Linq;

    /// <summary>
    /// The public properties hand out the live value objects, so callers edit the builder's state
    /// directly and each edit reaches the callbacks wired in the constructor.
    /// </summary>
    public class ConventionalTransducerBuilder : IConventionalTransducerBuilder
    {
        #region Constantes
        /// <summary>
        /// Used as the element thickness in the solid and in the side and end contours, without
        /// unit conversion, next to lengths converted to millimeters.
        /// </summary>
        private const double ElementThickness = 1;
        /// <summary>
        /// Length and width limits in meters, because those bounded values use UnitType.Meter:
        /// 0.001 to 0.1 m, that is 1 mm to 100 mm. IsValid also uses these limits for rectangular
        /// elements.
        /// </summary>
        private const double MinimumElementLength = 0.001;
        private const double MaximumElementLength = 0.1;
        /// <summary>
        /// Diameter limits used by IsValid; the upper limit is effectively unbounded.
        /// </summary>
        private const double MinimumElementDiameter = 0;
        private const double MaximumElementDiameter = double.MaxValue;
        /// <summary>
        /// 5 MHz converted to hertz (5,000,000), the unit of both frequency values.
        /// </summary>
        private static readonly double DefaultFrequency = UnitUtils.Convert(5, UnitType.Megahertz, UnitType.Hertz);
        #endregion Constantes

        #region Fields
        /// <summary>
        /// Frequency capability limits in hertz, used both as the inspection frequency bounds and
        /// by FrequencyIsWithinLimits.
        /// </summary>
        private readonly double _minimumFrequency;
        private readonly double _maximumFrequency;

        private readonly ObservableValue<string> _model;
        private readonly ObservableValue<string> _serie;
        private readonly ObservableValue<string> _userDefinedIdentifier;
        private readonly BoundedValue<double> _inspectionFrequency;
        private readonly BoundedValue<double> _probeFrequency;
        private readonly ChoiceValue<GeometryType> _elementShape;
        private readonly BoundedValue<double> _elementLength;
        private readonly BoundedValue<double> _elementWidth;
        private readonly BoundedValue<double> _elementDiameter;

        /// <summary>
        /// Element offset along the local z axis before WedgeTransform is applied. It is not
        /// exposed; only Initialize and Reset set it.
        /// </summary>
        private double _elementY;
        #endregion Fields

        #region Events
        /// <summary>
        /// The bool argument is true for changes that affect geometry (shape, length, width,
        /// diameter, Initialize) and false for frequency changes.
        /// </summary>
        public event ProbeChanged Changed;
        #endregion Events

        #region Properties
        public IObservableValue<string> Model
        {
            get { return _model; }
        }

        public IObservableValue<string> Serie
        {
            get { return _serie; }
        }

        public IObservableValue<string> UserDefinedIdentifier
        {
            get { return _userDefinedIdentifier; }
        }

        public IBoundedValue<double> InspectionFrequency
        {
            get { return _inspectionFrequency; }
        }

        public IBoundedValue<double> ProbeFrequency
        {
            get { return _probeFrequency; }
        }

        public IChoiceValue<GeometryType> ElementShape
        {
            get { return _elementShape; }
        }

        public IBoundedValue<double> ElementLength
        {
            get { return _elementLength; }
        }

        public IBoundedValue<double> ElementWidth
        {
            get { return _elementWidth; }
        }

        public IBoundedValue<double> ElementDiameter
        {
            get { return _elementDiameter; }
        }

        /// <summary>
        /// Read once per BuildResult call to orient the axes and the centroid, so changing it later
        /// does not move transducers that were already built.
        /// </summary>
        public TransformationMatrix WedgeTransform { get; set; } = new TransformationMatrix();

        /// <summary>
        /// Captured at build time and called lazily; a null delegate or a null result falls back to
        /// a default-constructed TransformationMatrix value.
        /// </summary>
        public Func<IObservableValue<TransformationMatrix>> TransformDelegate { get; set; }
        #endregion Properties

        #region Constructors

        public ConventionalTransducerBuilder(FrequencyCapabilities frequencyCapabilities)
        {
            if (frequencyCapabilities == null)
                throw new ArgumentNullException("frequencyCapabilities");
            // The capability resolution is applied as the fixed step of both frequency values.
            double resolution = frequencyCapabilities.Resolution;
            _minimumFrequency = frequencyCapabilities.Minimum;
            _maximumFrequency = frequencyCapabilities.Maximum;
            // Each builder is reused for several values; Reset() before every chain clears
            // settings left over from the previous value.
            ChoiceValueBuilder<GeometryType> choiceValueBuilder = new ChoiceValueBuilder<GeometryType>(".ctor");
            ObservableValueBuilder<string> observableValueBuilder = new ObservableValueBuilder<string>(".ctor");
            BoundedValueBuilder<double> boundedValueBuilder = new BoundedValueBuilder<double>(".ctor");

            _elementShape =
                choiceValueBuilder
                .Reset()
                .SetValue(GeometryType.Rectangular)
                .SetCallback(ElementShapeChanged)
                .SetAvailableItemsLocal(new List<GeometryType> { GeometryType.Rectangular, GeometryType.Round })
                .BuildResult("ConventionalTransducer.ElementShape");

            _model =
                observableValueBuilder
                .Reset()
                .SetValue("Unknown")
                .BuildResult("ConventionalTransducer.Model");

            _serie =
                observableValueBuilder
                .Reset()
                .SetValue("Default")
                .BuildResult("ConventionalTransducer.Serie");

            _userDefinedIdentifier =
                observableValueBuilder
                .Reset()
                .SetValue("")
                .BuildResult("ConventionalTransducer.UserDefinedIdentifier");

            _inspectionFrequency =
                boundedValueBuilder
                .Reset()
                .SetFullBoundary(_minimumFrequency, _maximumFrequency)
                .SetValue(DefaultFrequency)
                .SetCallback(ValueChanged)
                .SetFixedResolution(resolution)
                .SetUnitType(UnitType.Hertz)
                .BuildResult("ConventionalTransducer.InspectionFrequency");

            // Probe frequency bounds are widened to at least 10 kHz to 30 MHz. For example,
            // capabilities of 1 MHz to 20 MHz give bounds of 10 kHz to 30 MHz, while the
            // inspection frequency stays within 1 MHz to 20 MHz.
            _probeFrequency =
                boundedValueBuilder
                .Reset()
                .SetFullBoundary(Math.Min(_minimumFrequency, 10000), Math.Max(_maximumFrequency, 30000000))
                .SetValue(DefaultFrequency)
                .SetCallback(ValueChanged)
                .SetFixedResolution(resolution)
                .SetUnitType(UnitType.Hertz)
                .BuildResult("ConventionalTransducer.ProbeFrequency");

            // Length and width use a step of 0.00001 m (0.01 mm) and start at the 1 mm minimum.
            _elementLength =
                boundedValueBuilder
                .Reset()
                .SetFullBoundary(MinimumElementLength, MaximumElementLength)
                .SetValue(MinimumElementLength)
                .SetCallback(ShapeChanged)
                .SetFixedResolution(0.00001)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalTransducer.ElementLength");

            _elementWidth =
                boundedValueBuilder
                .Reset()
                .SetFullBoundary(MinimumElementLength, MaximumElementLength)
                .SetValue(MinimumElementLength)
                .SetCallback(ShapeChanged)
                .SetFixedResolution(0.00001)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalTransducer.ElementWidth");

            // Diameter sets only a minimum boundary and a finer step of 0.0000001 m.
            _elementDiameter =
                boundedValueBuilder
                .Reset()
                .SetMinimumBoundary(MinimumElementDiameter)
                .SetValue(MinimumElementDiameter)
                .SetCallback(ShapeChanged)
                .SetFixedResolution(0.0000001)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalTransducer.ElementDiameter");

            // Brings the values and _elementY to their defaults. No handler can be attached to
            // Changed yet, so any callbacks this triggers reach no one.
            Reset();
        }

        /// <summary>
        /// Unlike Initialize, this does not hold back notifications, so each assignment whose
        /// callback fires can raise Changed for subscribers.
        /// </summary>
        public void Reset()
        {
            _model.Value = "Unknown";
            _serie.Value = "Default";
            _userDefinedIdentifier.Value = "";

            _inspectionFrequency.Value = DefaultFrequency;
            _probeFrequency.Value = DefaultFrequency;
            _elementShape.Value = GeometryType.Rectangular;
            _elementLength.Value = MinimumElementLength;
            _elementWidth.Value = MinimumElementLength;
            _elementDiameter.Value = MinimumElementDiameter;
            _elementY = 0;
        }
        #endregion Constructors

        /// <summary>
        /// Depends on builder state only through the frequency capability limits; all element
        /// checks use the constants.
        /// </summary>
        public bool IsValid(IConventionalTransducer transducer)
        {
            if (transducer == null)
                return false;
            return HasOneAndOnlyOneElementShape(transducer)
                && RectangularDimensionsAreWithinLimits(transducer)
                && CircularDimensionsAreWithinLimits(transducer)
                && FrequencyIsWithinLimits(transducer);
        }

        private bool FrequencyIsWithinLimits(ITransducer transducer)
        {
            return transducer.InspectionFrequency >= _minimumFrequency && transducer.InspectionFrequency <= _maximumFrequency;
        }

        /// <summary>
        /// True only when exactly one of the two elements is present: the first clause rejects both
        /// null, the second rejects both set.
        /// </summary>
        private static bool HasOneAndOnlyOneElementShape(IConventionalTransducer transducer)
        {
            return (transducer.RectangularElement != null || transducer.RoundElement != null)
                && (transducer.RectangularElement == null || transducer.RoundElement == null);
        }

        /// <summary>
        /// A missing rectangular element passes here, because HasOneAndOnlyOneElementShape already
        /// decides whether an element is present.
        /// </summary>
        private static bool RectangularDimensionsAreWithinLimits(IConventionalTransducer transducer)
        {
            if (transducer.RectangularElement == null)
                return true;
            return transducer.RectangularElement.Length >= MinimumElementLength && transducer.RectangularElement.Length <= MaximumElementLength
                && transducer.RectangularElement.Width >= MinimumElementLength && transducer.RectangularElement.Width <= MaximumElementLength;
        }

        private static bool CircularDimensionsAreWithinLimits(IConventionalTransducer transducer)
        {
            if (transducer.RoundElement == null)
                return true;
            // Only a negative diameter fails here, since the upper limit is double.MaxValue.
            return transducer.RoundElement.Diameter >= MinimumElementDiameter && transducer.RoundElement.Diameter <= MaximumElementDiameter;
        }

        /// <summary>
        /// Copies a transducer into the builder so that BuildResult can rebuild it.
        /// </summary>
        public void Initialize(IConventionalTransducer pulser)
        {
            if (pulser == null)
                throw new ArgumentNullException("pulser");

            // Each assignment below may fire a value callback; with the flag cleared those
            // callbacks return at once, and a single notification is sent at the end.
            _canRaiseChanged = false;

            _model.Value = pulser.Model;
            _serie.Value = pulser.Serie;
            _userDefinedIdentifier.Value = pulser.UserDefinedIdentifier;
            _inspectionFrequency.Value = pulser.InspectionFrequency;
            _probeFrequency.Value = pulser.ProbeFrequency;

            // A rectangular element wins if both are set. If neither is set, shape, dimensions and
            // _elementY keep their previous values.
            if (pulser.RectangularElement != null)
            {
                _elementShape.Value = GeometryType.Rectangular;
                _elementLength.Value = pulser.RectangularElement.Length;
                _elementWidth.Value = pulser.RectangularElement.Width;
                _elementY = pulser.RectangularElement.ElementY;
            }
            else if (pulser.RoundElement != null)
            {
                _elementShape.Value = GeometryType.Round;
                // The diameter minimum is raised from 0 to the same 0.001 used for rectangular
                // sides before the value is assigned. Reset does not change this minimum back.
                _elementDiameter.Minimum = MinimumElementLength;
                _elementDiameter.Value = pulser.RoundElement.Diameter;
                _elementY = pulser.RoundElement.ElementY;
            }

            // Restored before RaiseChanged, which would otherwise return without raising the
            // event.
            _canRaiseChanged = true;

            RaiseChanged(true);
        }

        public ConventionalTransducer BuildResult()
        {
            // Any shape other than Rectangular is built as a round element.
            if (_elementShape.Value != GeometryType.Rectangular)
                return BuildRoundedShape();
            return BuildRectangularShape();
        }

        private ConventionalTransducer BuildRectangularShape()
        {
            // The element keeps its dimensions in the values' own unit (meters), while the
            // geometry below works in millimeters.
            ConventionalRectangularElement rectangularElement = new ConventionalRectangularElement()
            {
                Width = _elementWidth.Value,
                Length = _elementLength.Value,
            };

            // The axes are computed once, now, from the current WedgeTransform, and are captured
            // by every lazy delegate below.
            Vector x = new Vector(1, 0, 0).Transform(WedgeTransform);
            Vector y = new Vector(0, 1, 0).Transform(WedgeTransform);
            Vector z = new Vector(0, 0, 1).Transform(WedgeTransform);
            // Copied into a local so the lazy delegate uses the delegate set at build time, not a
            // later one.
            var transform = TransformDelegate;
            // Example: 0.001 m becomes 1 mm.
            double elementLength = UnitUtils.Convert(_elementLength.Value, _elementLength.Unit, UnitType.Millimeter);
            double elementWidth = UnitUtils.Convert(_elementWidth.Value, _elementWidth.Unit, UnitType.Millimeter);
            // One Lazy is shared by the solid and all three contours, so the delegate runs at most
            // once, on the first access to any of them.
            Lazy<IObservableValue<TransformationMatrix>> lazyTransform = new Lazy<IObservableValue<TransformationMatrix>>(
            delegate
            {
                IObservableValue<TransformationMatrix> transformationMatrix = transform?.Invoke();
                if (transformationMatrix == null)
                    transformationMatrix = new ObservableValueBuilder<TransformationMatrix>(nameof(BuildRectangularShape)).SetValue(new TransformationMatrix()).BuildResult();
                return transformationMatrix;
            });
            // Moves the centroid down by half the thickness so that the prism's top face lies at
            // _elementY. With _elementY = 0 and thickness 1, the local centroid is at z = -0.5
            // before the transform.
            Point centroid = new Point(0, 0, _elementY - ElementThickness / 2).Transform(WedgeTransform);

            var elementSolid = new Lazy<ISolid>(delegate
            {
                return new RectangularPrism(centroid, x, y, z, elementLength, elementWidth, ElementThickness);
            });

            rectangularElement.Shape = new TransformableSolidDelegated(delegate
            {
                return elementSolid.Value;
            }, delegate
            {
                return lazyTransform.Value;
            }, null);

            // Shape is the same object as the element's shape, so both share one lazy solid.
            ConventionalTransducer conventionalTransducer = new ConventionalTransducer()
            {
                Model = _model.Value,
                Serie = _serie.Value,
                UserDefinedIdentifier = _userDefinedIdentifier.Value,
                InspectionFrequency = _inspectionFrequency.Value,
                ProbeFrequency = _probeFrequency.Value,
                RectangularElement = rectangularElement,
                Shape = rectangularElement.Shape,
            };

            // The top contour spans length along x and width along y through the centroid.
            Lazy<IContour> topContour = new Lazy<IContour>(delegate
            {
                return GeometryUtils.CreateRectangularContour(centroid, x, y, elementLength, elementWidth);
            });
            conventionalTransducer.TopContour = new TransformableContourDelegated(delegate
            {
                return topContour.Value;
            }, delegate
            {
                return lazyTransform.Value;
            }, null);

            // The side contour spans length along x and thickness along z.
            Lazy<IContour> sideContour = new Lazy<IContour>(delegate
            {
                return GeometryUtils.CreateRectangularContour(centroid, x, z, elementLength, ElementThickness);
            });
            conventionalTransducer.SideContour = new TransformableContourDelegated(delegate
            {
                return sideContour.Value;
            }, delegate
            {
                return lazyTransform.Value;
            }, null);

            // The end contour spans width along y and thickness along z.
            Lazy<IContour> endContour = new Lazy<IContour>(delegate
            {
                return GeometryUtils.CreateRectangularContour(centroid, y, z, elementWidth, ElementThickness);
            });

            conventionalTransducer.EndContour = new TransformableContourDelegated(delegate
            {
                return endContour.Value;
            }, delegate
            {
                return lazyTransform.Value;
            }, null);
            return conventionalTransducer;
        }

        private ConventionalTransducer BuildRoundedShape()
        {
            ConventionalRoundElement roundElement = new ConventionalRoundElement()
            {
                Diameter = _elementDiameter.Value
            };
            // Converts the diameter to millimeters and halves it: 0.01 m gives 10 mm and a radius
            // of 5.
            double radius = 0.5 * UnitUtils.Convert(_elementDiameter.Value, _elementDiameter.Unit, UnitType.Millimeter);

            // Unlike the rectangular case, the centroid is not offset; the two disks sit 0.5 along
            // z on either side of it.
            Point centroid = new Point(0, 0, _elementY).Transform(WedgeTransform);
            Vector z = new Vector(0, 0, 1).Transform(WedgeTransform);
            Vector x = new Vector(1, 0, 0).Transform(WedgeTransform);
            Func<IObservableValue<TransformationMatrix>> transform = TransformDelegate;
            Lazy<IObservableValue<TransformationMatrix>> lazyTransform = new Lazy<IObservableValue<TransformationMatrix>>(
            delegate
            {
                IObservableValue<TransformationMatrix> transformationMatrix = transform?.Invoke();
                if (transformationMatrix == null)
                    transformationMatrix = new ObservableValueBuilder<TransformationMatrix>(nameof(BuildRoundedShape)).SetValue(new TransformationMatrix()).BuildResult();
                return transformationMatrix;
            });

            // A closed cylinder made of a bottom disk, a lateral surface of height
            // ElementThickness, and a top disk, all around the transformed z axis.
            var elementSolid = new Lazy<ISolid>(delegate
            {
                return new CustomSolid(new Surface[3]
                {
                new Disk(GeometryUtils.Translated(centroid, -0.5 * z), radius, z),
                new CylindricalSurface(centroid, radius, ElementThickness, z),
                new Disk(GeometryUtils.Translated(centroid, 0.5 * z), radius, z)
                });
            });
            roundElement.Shape = new TransformableSolidDelegated(delegate
            {
                return elementSolid.Value;
            }, delegate
            {
                return lazyTransform.Value;
            }, null);

            ConventionalTransducer conventionalTransducer = new ConventionalTransducer()
            {
                Model = _model.Value,
                Serie = _serie.Value,
                UserDefinedIdentifier = _userDefinedIdentifier.Value,
                InspectionFrequency = _inspectionFrequency.Value,
                ProbeFrequency = _probeFrequency.Value,
                RoundElement = roundElement,
                Shape = roundElement.Shape
            };


            Lazy<IContour> topContour = new Lazy<IContour>(delegate
            {
                // A circle of the computed radius around the centroid, with z as its normal and x
                // as its reference direction.
                return GeometryUtils.CreateCircularContour(centroid, z, x, radius);
            });
            conventionalTransducer.TopContour = new TransformableContourDelegated(delegate
            {
                return topContour.Value;
            }, delegate
            {
                return lazyTransform.Value;
            }, null);

            // A round element has no side or end contour, but empty contours are still wrapped so
            // that these properties are never null.
            Lazy<IContour> sideContour = new Lazy<IContour>(GeometryUtils.CreateEmptyContour);
            conventionalTransducer.SideContour = new TransformableContourDelegated(delegate
            {
                return sideContour.Value;
            }, delegate
            {
                return lazyTransform.Value;
            }, null);

            Lazy<IContour> endContour = new Lazy<IContour>(GeometryUtils.CreateEmptyContour);
            conventionalTransducer.EndContour = new TransformableContourDelegated(delegate
            {
                return endContour.Value;
            }, delegate
            {
                return lazyTransform.Value;
            }, null);
            return conventionalTransducer;
        }



        /// <summary>
        /// Cleared only inside Initialize to hold back notifications while several values are
        /// assigned.
        /// </summary>
        bool _canRaiseChanged = true;

        private void RaiseChanged(bool shapeChanged)
        {
            if (!_canRaiseChanged)
                return;

                Changed?.Invoke(shapeChanged);
        }

        /// <summary>
        /// A shape switch always counts as a geometry change.
        /// </summary>
        private void ElementShapeChanged(GeometryType value, GeometryType previousValue)
        {
            RaiseChanged(true);
        }

        /// <summary>
        /// Callback for the frequency values: they change no geometry, so it passes false.
        /// </summary>
        private void ValueChanged(double value, double previousValue)
        {
            RaiseChanged(false);
        }

        /// <summary>
        /// Callback for length, width and diameter, which all affect geometry.
        /// </summary>
        private void ShapeChanged(double value, double previousValue)
        {
            RaiseChanged(true);
        }
    }
}
