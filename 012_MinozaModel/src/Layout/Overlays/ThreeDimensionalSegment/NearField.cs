/*
 * Builds the red near-field overlay for a phased-array group. For each ray-traced beam it
 * estimates how far the near field extends, then emits the part of that beam's path lying inside
 * it as line segments in display units. Update recomputes everything from scratch and raises
 * Changed. It runs once at construction and again whenever the beam list, the formation type, the
 * group's visibility or the show-near-field option changes. Segments are produced only when the
 * formation, probe and specimen pass the compatibility checks, the overlay is visible and the
 * probe has transducer element shapes.
 */
using static Minoza.BusinessCore.PhasedArray.ProbeConfigurationTypeExtensions;
namespace Minoza.Model.Layout.Overlays.ThreeDimensionalSegment
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    using MinozaBaseModel = Minoza.Model;
    using MinozaBusinessCore = global::Minoza.BusinessCore;
    using MinozaBusinessCoreData = global::Minoza.BusinessCore.Data;
    using MinozaBusinessCorePhasedArray = global::Minoza.BusinessCore.PhasedArray;
    using MinozaBusinessCoreUtilsMathUtils = global::Minoza.BusinessCore.Utils.MathUtils;
    using MinozaDataComponent = global::Minoza.DataComponent;
    using MinozaDisplay = Minoza.Model.Display;
    using MinozaDisplayColorUltrasoundColors = global::Minoza.Model.Display.Colors.UltrasoundColors;
    using MinozaDisplayRayTracing = global::Minoza.Model.Display.RayTracing;
    using MinozaInspection = global::Minoza.Model.Inspection;
    using MinozaLayout = global::Minoza.Model.Layout;
    using MinozaLayoutControls = global::Minoza.Model.Layout.Controls;
    using MinozaModelData = global::Minoza.Model.Data;
    using MinozaModelProbe = global::Minoza.Model.Probe;
    using MinozaModelsSpecimen = global::Minoza.Model.Specimen;
    using MinozaToolConverter = global::Minoza.Model.Tool.Converter;
    using MinozaUltrasoundTechnology = global::Minoza.Model.UltrasoundTechnology;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value.Presentation;
    using WinUtil.Net.Linq;

    using static System.Math;

    using BaseUtil.Net.Math;

    using Minoza.BusinessCore.PhasedArray;
    using Minoza.DataComponent;
    using Minoza.Model;
    using Minoza.Model.Data;
    using Minoza.Model.Display;
    using Minoza.Model.Inspection;
    using Minoza.Model.Layout.Controls;
    using Minoza.Model.Probe;
    using Minoza.Model.Specimen;
    using Minoza.Model.UltrasoundTechnology;

    internal sealed class NearField : IThreeDimensionalSegment
    {
        #region Fields

        /// <summary>
        /// One vertex list per beam, each holding Start/End pairs of consecutive ray legs; cleared
        /// and refilled by Update and exposed as SegmentPositions.
        /// </summary>
        private readonly List<IReadOnlyList<VolumePosition>> _segmentPositions = new List<IReadOnlyList<VolumePosition>>();
        private readonly IInternalFormationVisualization _visualization;
        private readonly IChoiceProperty<FormationType> _formationType;
        /// <summary>
        /// Ray-tracing lines of the group's business phased-array group, one list of A-scan legs
        /// per beam; null when that group is absent, and rebound by SetBeams when the formation
        /// type changes.
        /// </summary>
        private IObservableReadOnlyList<IReadOnlyList<global::Minoza.BusinessCore.Data.IAScanLeg>> _beams;
        private readonly double _displayUnitConversionFactor;
        private readonly IValueProperty<bool> _showNearField;
        private readonly ISpecimen _specimen;
        private readonly IReadOnlyValueProperty<InspectionType> _inspectionType;
        private readonly SceneType _sceneType;
        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here: IsVisible and every field Update reads must be set before Update
        /// runs, and subscribing last means forcing showNearField below does not trigger
        /// OnNearFieldDisplayChanged.
        /// </summary>
        public NearField(IInternalFormationVisualization visualization, Model.Display.UnitSystem displaySettingsUnitSystem, IValueProperty<bool> showNearField, ISpecimen specimen, IReadOnlyValueProperty<InspectionType> inspectionType, SceneType sceneType)
        {
            _visualization = visualization;
            _formationType = visualization!.InternalGroup.FormationSettings.Type;
            _inspectionType = inspectionType;
            _specimen = specimen;
            _sceneType = sceneType;
            // Forcer l'affichage à True si c'est une formation supportée et visualization est une inspection principale
            if (IsConfigurationCompatible() && sceneType == SceneType.Scanning)
            {
                showNearField.Value = true;
            }

            // Hidden in report scenes regardless of the option; computed before Update because
            // Update produces segments only when visible.
            IsVisible = visualization.IsVisible && showNearField.Value && (_sceneType != SceneType.Report);

            // Multiplies metre values into display units: 1000 (millimetres) for Metric and
            // 39.3701 (inches per metre) otherwise; fixed for the object's lifetime.
            _displayUnitConversionFactor = displaySettingsUnitSystem == MinozaBaseModel.Display.UnitSystem.Metric ? 1000 : 39.3701;

            _beams = visualization!.InternalGroup.BusinessPhasedArrayConventionalGroup?.RayTracing.Lines;

            _showNearField = showNearField;

            Update();
            SubscribeToEvents();
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Clears the segments and detaches the handlers; Changed is not raised here.
        /// </summary>
        public void Dispose()
        {
            _segmentPositions!.Clear();
            UnsubscribeFromEvents();
        }

        #endregion

        #region Events

        private void SubscribeToEvents()
        {
            // Without a visualization no handlers are attached; UnsubscribeFromEvents has the same
            // guard so the two stay symmetric.
            if (_visualization == null)
            {
                return;
            }

            _formationType!.PropertyChanged += OnFormationTypeChanged;
            if (_beams is not null)
            {
                _beams.CollectionChanged += OnBeamsChanged;
            }

            _visualization.IsVisibleChanged += OnVisibilityChanged;

            // Demander la mise à jour lors d'une modification de l'affichage de la zone proximale dans la fenêtre des options.
            _showNearField.PropertyChanged += OnNearFieldDisplayChanged;
        }

        /// <summary>
        /// Any kind of change to the beam collection triggers a full rebuild.
        /// </summary>
        private void OnBeamsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }

        private void OnFormationTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes of the chosen formation matter; other property notifications are
            // ignored.
            if (e.PropertyName != "Value")
            {
                return;
            }

            // The group's ray-tracing list can be a different object after a formation change, so
            // it is rebound before rebuilding; otherwise Update would read the old beams and
            // OnBeamsChanged would keep listening to the old list.
            SetBeams(_visualization.InternalGroup.BusinessPhasedArrayConventionalGroup?.RayTracing.Lines);

            Update();
        }

        private void OnNearFieldDisplayChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
            {
                return;
            }

            // The option affects visibility, so the segments are recomputed along with IsVisible.
            UpdateVisibility();
        }

        /// <summary>
        /// Set the <see cref="_beams"/>.
        /// </summary>
        /// <param name="beams"> The new value.</param>
        private void SetBeams(IObservableReadOnlyList<IReadOnlyList<MinozaBusinessCoreData.IAScanLeg>> beams)
        {
            // Same instance: nothing to rebind, and returning avoids detaching and reattaching the
            // same handler.
            if (ReferenceEquals(_beams, beams))
            {
                return;
            }
            // Detach from the old list first so its later changes no longer trigger rebuilds.
            if (_beams is not null)
            {
                _beams.CollectionChanged -= OnBeamsChanged;
            }

            _beams = beams;

            if (_beams is not null)
            {
                _beams.CollectionChanged += OnBeamsChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_visualization == null)
            {
                return;
            }

            _formationType.PropertyChanged -= OnFormationTypeChanged;

            if (_beams is not null)
            {
                _beams.CollectionChanged -= OnBeamsChanged;
            }

            _visualization.IsVisibleChanged -= OnVisibilityChanged;
            _showNearField.PropertyChanged -= OnNearFieldDisplayChanged;
        }

        private void OnVisibilityChanged()
        {
            UpdateVisibility();
        }

        #endregion

        #region Interface

        public Color Color => MinozaDisplayColorUltrasoundColors.Red;

        public int RenderOrder => 0;

        public bool IsVisible { get; private set; }

        public IReadOnlyList<IReadOnlyList<VolumePosition>> SegmentPositions => _segmentPositions;

        /// <summary>
        /// Update segments invalidation.
        /// </summary>
        private void Update()
        {
            // Cleared up front so an incompatible, hidden or element-less configuration leaves an
            // empty overlay, which is still announced through Changed.
            _segmentPositions.Clear();
            var probeElements = _visualization.InternalGroup.InternalProbeAssembly.InternalPulser.Geometry.TransducerElementShapes;
            if (IsConfigurationCompatible() && IsVisible && !probeElements.IsNullOrEmpty())
            {
                // One value per beam, in metres, in the same order as _beams; the loop below
                // indexes both lists with i.
                var nearFieldDistancesInMeter = CalculateNearFieldValues();

                for (var i = 0; i < _beams!.Count; i++)
                {
                    // Example: 0.0137 m with the metric factor 1000 becomes 13.7 display units of
                    // distance to walk along the beam.
                    var nearFieldDistanceInDisplayUnit = nearFieldDistancesInMeter[i] * _displayUnitConversionFactor;

                    _segmentPositions.Add(BuildBeamNearField(_beams[i], nearFieldDistanceInDisplayUnit));
                }
            }

            RaiseChangedEvent();
        }

        #endregion

        #region Operation

        /// <summary>
        /// Estimates, for each beam, the signed near-field length in metres remaining beyond the
        /// emission point. Returns exactly _beams.Count entries in beam order; a non-positive entry
        /// means no part of that beam is drawn.
        /// </summary>
        private List<double> CalculateNearFieldValues()
        {
            // The calculator supplies the per-beam emission point and the active aperture used for
            // the element width.
            var emissionPointCalculator = new EmissionPointCalculator(_visualization.InternalGroup, _inspectionType.Value, _displayUnitConversionFactor);

            var phasedArrayProbe = _visualization.InternalGroup.InternalProbeAssembly.InternalPulser.PhasedArrayBusinessProbe;

            var nearField = new List<double>();

            var totalVelocity = _visualization.InternalGroup.BusinessPhasedArrayConventionalGroup!.Velocity.TotalVelocity.Value;  // [m/s]

            var wedgeVelocity = phasedArrayProbe.Wedge.Velocity;                // [m/s]

            var wedgeAngle = AngleConversion.ConvertDegreesToRadians(phasedArrayProbe.Wedge.Angle);  // [rad]

            var frequency = phasedArrayProbe.Pulser.ProbeFrequency;   // [Hz]

            var activeAperture = emissionPointCalculator.GetActiveAperture();

            // Both constants are 0.95 × 2 and are halved below, so the effective width is 0.95 ×
            // pitch × aperture and the thickness 0.95 × elevation; example: pitch 0.6 mm and
            // aperture 16 give 0.95 × 0.6 × 16 = 9.12 mm.
            const float HALFPOWER_ALONG_WIDTH = 0.95f * 2;
            const float HALFPOWER_ALONG_THICKNESS = 0.95f * 2;

            // Calculate for one element (null frequency propagation).
            var elementWidth = HALFPOWER_ALONG_WIDTH / 2.0 * phasedArrayProbe.Pulser.PrimaryAxis.ElementPitch * activeAperture;	//[m]
            var elementThickness = HALFPOWER_ALONG_THICKNESS / 2.0 * phasedArrayProbe.Pulser.Elevation;	//[m]

            // Calcul sans prendre en compte la distance qui peut exister entre la pierre et le transducteur (peu importe lorsqu'on compare des distance)
            for (var i = 0; i < _beams.Count; i++)
            {
                // Emission point and beam start are both taken for the same beam index i.
                var emissionPoint = emissionPointCalculator.GetEmissionPoint(i);

                var beam = _beams[i];
                var beamStart = beam.First().Start;

                // Straight-line distance between the first leg's start and the emission point,
                // with the two depths added and the index and scan offsets subtracted.
                var emissionPointToElement = Sqrt(Pow(beamStart.Depth + emissionPoint.Depth, 2.0) + Pow(beamStart.Index - emissionPoint.Index, 2.0) + Pow(beamStart.Scan - emissionPoint.Scan, 2)); //[m]
                var refractedAngle = AngleConversion.ConvertDegreesToRadians(beam.First().RefractedAngle);

                // Snell's law: sin(element angle) / wedge velocity = sin(refracted angle) / total
                // velocity, giving the ray angle inside the wedge.
                var elementNormalAngle = Asin(Sin(refractedAngle) * wedgeVelocity / totalVelocity); //[rad]

                // Projected width of the element seen along the refracted beam, in metres.
                var radius = elementWidth * (Cos(wedgeAngle - elementNormalAngle) * Cos(refractedAngle)) / Cos(elementNormalAngle); //[m]

                // ratioAxis is the smaller dimension over the larger, so it lies in (0, 1] when
                // both are positive; length below is the larger dimension.
                var ratioAxis = radius < elementThickness ? radius / elementThickness : elementThickness / radius;
                // Cubic correction on the aspect ratio; example: ratioAxis 0.5 gives 0.0818 −
                // 0.0778 + 0.0206 + 0.9887 ≈ 1.013.
                var focalFactor = 0.6546 * Pow(ratioAxis, 3) - 0.3112 * Pow(ratioAxis, 2) + 0.0411 * ratioAxis + 0.9887;
                var length = (elementThickness >= radius) ? elementThickness : radius;
                // N = factor × length² × frequency / (4 × velocity); example: length 8 mm, 5 MHz,
                // 5900 m/s and factor 1.013 give 1.013 × 6.4e-5 × 5e6 / 23600 ≈ 0.0137 m.
                var nearFieldForNullSizeElement = (focalFactor * Pow(length, 2.0) * frequency) / (4 * totalVelocity); //[m]

                // Converts the wedge path into an equivalent path before subtracting it: by the
                // velocity ratio when the refracted angle is within 1e-6 rad of zero, where the
                // tangent ratio would divide by zero, and by tan(element angle) / tan(refracted
                // angle) otherwise.
                emissionPointToElement *= MinozaBusinessCoreUtilsMathUtils.FuzzyEquals(refractedAngle, 0, 1E-6) ? wedgeVelocity / totalVelocity : Tan(elementNormalAngle) / Tan(refractedAngle);

                // When the wedge path exceeds the near field, the result becomes −(width² ×
                // frequency) / (4 × velocity), which is negative, so BuildBeamNearField draws
                // nothing for that beam.
                var nearFieldValue = ((nearFieldForNullSizeElement - emissionPointToElement) < 0) ? -(Pow(elementWidth, 2) * frequency) / (4 * totalVelocity) : nearFieldForNullSizeElement - emissionPointToElement; //[m]
                nearField.Add(nearFieldValue);
            }
            return nearField;
        }

        /// <summary>
        /// Walks the beam's legs in order, consuming the remaining distance: a fully covered leg
        /// adds its Start and End, and the leg where the distance runs out adds Start and an
        /// interpolated end. Example: 15 units left and legs of 10 and 20 give the whole first leg,
        /// then 25 % of the second (5 / 20), after which the remainder is negative and the loop
        /// stops.
        /// </summary>
        private List<VolumePosition> BuildBeamNearField(IReadOnlyList<MinozaBusinessCoreData.IAScanLeg> beam, double nearFieldDistanceLeftInDisplayUnit)
        {
            var vertices = new List<VolumePosition>();

            // A zero or negative distance yields an empty list; the loop also ends at the last leg
            // even if distance remains.
            for (int j = 0; j < beam.Count && nearFieldDistanceLeftInDisplayUnit > 0; j++)
            {
                var ascanLeg = beam[j];

                // Leg length scaled to display units so it is comparable with the remaining
                // distance.
                var beamPrecision = _displayUnitConversionFactor * Sqrt(Pow(ascanLeg.End.Scan - ascanLeg.Start.Scan, 2) + Pow(ascanLeg.End.Index - ascanLeg.Start.Index, 2) + Pow(ascanLeg.End.Depth - ascanLeg.Start.Depth, 2));

                if (nearFieldDistanceLeftInDisplayUnit >= beamPrecision)
                {
                    vertices.Add(ConvertMeterToDisplayUnit(ascanLeg.Start));
                    vertices.Add(ConvertMeterToDisplayUnit(ascanLeg.End));
                }
                else
                {
                    // Fraction of the leg still inside the near field; interpolation runs on the
                    // metre coordinates and the point is scaled afterwards like the other
                    // vertices.
                    var ratio = nearFieldDistanceLeftInDisplayUnit / beamPrecision;

                    vertices.Add(ConvertMeterToDisplayUnit(ascanLeg.Start));
                    vertices.Add(ConvertMeterToDisplayUnit(new VolumePosition
                    {
                        Depth = ascanLeg.Start.Depth + ratio * (ascanLeg.End.Depth - ascanLeg.Start.Depth),
                        Index = ascanLeg.Start.Index + ratio * (ascanLeg.End.Index - ascanLeg.Start.Index),
                        Scan = ascanLeg.Start.Scan + ratio * (ascanLeg.End.Scan - ascanLeg.Start.Scan)
                    }));
                }

                nearFieldDistanceLeftInDisplayUnit -= beamPrecision;
            }

            return vertices;
        }

        /// <summary>
        /// True only for linear, linear-at-zero, compound and sectorial formations shown as
        /// conventional phased array, with a probe that is not dual phased-array and a transceiver
        /// mode other than pitch-catch.
        /// </summary>
        private bool IsFormationCompatible()
        {
            return _formationType.Value switch
            {
                FormationType.Linear or FormationType.LinearAtZero or FormationType.Compound or FormationType.Sectorial
                => _visualization.CurrentType == VisualizationType.PhasedArrayConventional &&
                   !_visualization.InternalGroup.InternalProbeAssembly.InternalPulser.ProbeConfiguration.IsDualPhasedArray() &&
                   _visualization.InternalGroup.TransceiverMode.Value != MinozaUltrasoundTechnology.TransceiverMode.PitchCatch
                ,
                _ => false
            };
        }

        /// <summary>
        /// True for any pipe, and for a curved plate whose pipe settings give a circumferential
        /// scan orientation.
        /// </summary>
        private bool IsSpecimenCompatible()
        {
            return _specimen.PartType.Value == MinozaModelsSpecimen.PartType.Pipe
                   || (_specimen.PartType.Value is MinozaModelsSpecimen.PartType.Pipe or MinozaModelsSpecimen.PartType.CurvedPlate
                       && _specimen.Pipe.ScanOrientation.Value == MinozaModelsSpecimen.ScanOrientation.Circumferential);
        }

        private bool IsConfigurationCompatible()
        {
            return IsFormationCompatible() && IsSpecimenCompatible();
        }

        /// <summary>
        /// Copies the business-core position into the model type, then scales it.
        /// </summary>
        private VolumePosition ConvertMeterToDisplayUnit(MinozaBusinessCoreData.VolumePosition point)
        {
            return ConvertMeterToDisplayUnit(new VolumePosition(point.Depth, point.Index, point.Scan));
        }

        private VolumePosition ConvertMeterToDisplayUnit(VolumePosition point)
        {
            return new VolumePosition
            {
                Depth = point.Depth * _displayUnitConversionFactor,
                Index = point.Index * _displayUnitConversionFactor,
                Scan = point.Scan * _displayUnitConversionFactor
            };
        }

        /// <summary>
        /// Recomputes IsVisible with the constructor's rule before rebuilding, because Update
        /// produces segments only when visible.
        /// </summary>
        private void UpdateVisibility()
        {
            IsVisible = _visualization.IsVisible && _showNearField.Value && _sceneType != SceneType.Report;
            Update();
            RaiseChangedEvent();
        }

        #endregion

        #region Events

        public event Action Changed;

        private void RaiseChangedEvent()
        {
            Changed?.Invoke();
        }

        #endregion
    }
}
