/*
 * Builds a single dotted polyline overlay labelled as a centre line and raises Changed whenever it
 * is rebuilt. BindToConfiguration stores the axes, specimen, formation settings, positioning
 * provider, probe and visibility flag. It picks the thickness and beam-angle-step properties
 * matching the part and formation type, computes once, then registers property observers that all
 * rebuild the line. Update chooses between a vertical line at axis value zero and a curve computed
 * by OverlayCod for pipe or curved-plate parts scanned axially. UnbindFromConfiguration disposes
 * the observers and clears the points.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Minoza.Model.Display;
using Minoza.Model.Specimen;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Probe;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
    using Layout = Minoza.Model.Layout;

    public sealed class CenterLine : PolylineCursorBase, IPolylineCursor
    {
        /// <summary>
        /// Text assigned to Label after each drawn update unless the formation type is
        /// TotalFocusingMethod.
        /// </summary>
        public const string CenterLineLabel = "C L";

        private IAxis _yAxis;
        private IValueProperty<double> _partThickness;
        private ISpecimen _specimen;
        private IAxis _xAxis;
        private IValueProperty<IContextCollection> _contexts;
        /// <summary>
        /// One trigger per watched property, created by Subscribe. UnbindFromConfiguration disposes
        /// and clears them, so a later bind starts with no stale observers.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();
        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>();
        private IBeamFormationPositioningProvider _angleCorrectedBeamFormationPositioningProvider;
        private IProbe _pulser;
        /// <summary>
        /// Wraps the single _points list, so the points rebuilt by Update appear through Segments
        /// without the outer list being replaced.
        /// </summary>
        private readonly List<IReadOnlyList<TwoDimensionalPoint>> _segments;
        private IValueProperty<PartType> _partType;
        private IValueProperty<bool> _showCenterLine;
        private IFormationSettings _formationSettings;
        private IValueProperty<double> _beamAngleStep;
        private UnitSystem _unitSystem;
        private string _label = string.Empty;
        public event Action Changed;

        public int DashSize => 10;
        public Layout.LineStyle DashStyle => Layout.LineStyle.Dot;
        public int Thickness { get; } = 2;
        public Color Color { get; } = new Color(255, 0, 255, 0);
        public Color ContrastColor { get; } = new Color(255, 0, 255, 0);
        public bool IsBlinking => false;
        public string Label => _label;
        public int FontSize => 16;
        public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

        public CenterLine()
        {
            _segments = new List<IReadOnlyList<TwoDimensionalPoint>>() { _points };
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_observers", Justification = "Use of FinalizeObserversInBeforeDisposed pattern")]
        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        public void BindToConfiguration(IAxis xAxis, IAxis yAxis, ISpecimen specimen, IFormationSettings formationSettings, IBeamFormationPositioningProvider angleCorrectedBeamFormationPositioningProvider, IProbe pulser, IValueProperty<bool> showCenterLine, UnitSystem unitSystem)
        {
            _xAxis = xAxis;
            _yAxis = yAxis;
            _specimen = specimen;
            _formationSettings = formationSettings;
            _angleCorrectedBeamFormationPositioningProvider = angleCorrectedBeamFormationPositioningProvider;
            _pulser = pulser;
            _showCenterLine = showCenterLine;
            _unitSystem = unitSystem;
            // With no formation settings, _contexts and _beamAngleStep are not assigned here and
            // keep their earlier values.
            if (_formationSettings != null)
            {
                _contexts = formationSettings.Contexts;
                // Only sectorial and compound formations expose a beam angle step to watch; every
                // other type leaves it null, so Subscribe skips it.
                switch (_formationSettings.Type.Value)
                {
                    case FormationType.Sectorial:
                        _beamAngleStep = _formationSettings.Sectorial.Value.BeamAngleStep;
                        break;

                    case FormationType.Compound:
                        _beamAngleStep = _formationSettings.Compound.Value.BeamAngleStep;
                        break;

                    default:
                        _beamAngleStep = null;
                        break;
                }
            }

            if (_specimen != null)
            {
                _partType = _specimen.PartType;
                // Plate reads its own thickness, while pipe and curved plate both read the pipe
                // thickness; an unknown part type throws.
                switch (_partType.Value)
                {
                    case PartType.Plate:
                        _partThickness = specimen.Plate.Thickness;
                        break;

                    case PartType.Pipe:
                    case PartType.CurvedPlate:
                        _partThickness = specimen.Pipe.Thickness;
                        break;

                    case PartType.Bar:
                        // For Bar, binding returns before the first update and before Subscribe,
                        // so no points are built and no observers are attached for this binding.
                        return;

                    default:
                        throw new NotSupportedException("PartType not supported");
                }

            }

            // The line is computed and Changed raised before the observers exist, so the first
            // observer callback always sees bound fields.
            UpdateIfChanged();
            Subscribe();
        }


        public void UnbindFromConfiguration()
        {
            // Disposing each trigger detaches it from its property before the list is emptied.
            _observers.ForEach(o => o.Dispose());
            _observers.Clear();
            ClearCenterLine();
            _yAxis = null;
            _xAxis = null;
            _partThickness = null;
            _specimen = null;
            _formationSettings = null;
            _contexts = null;
            _angleCorrectedBeamFormationPositioningProvider = null;
            _pulser = null;
            _showCenterLine = null;
        }

        /// <summary>
        /// A unit change only affects the pipe axial curve scale, but a rebuild and Changed happen
        /// either way.
        /// </summary>
        public void SetUnitSystem(UnitSystem unitSystem)
        {
            _unitSystem = unitSystem;
            UpdateIfChanged();
        }

        /// <summary>
        /// The x axis, y axis and probe are dereferenced unconditionally here; the thickness, part
        /// type, visibility flag and beam step are watched only when present.
        /// </summary>
        private void Subscribe()
        {
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_xAxis.Start, _ =>
            {
                UpdateIfChanged();
            }));

            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_xAxis.Range, _ =>
            {
                UpdateIfChanged();
            }));

            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_yAxis.Start, _ =>
            {
                UpdateIfChanged();
            }));

            // The vertical axis is watched through Start and End, while the horizontal axis is
            // watched through Start and Range.
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_yAxis.End, _ =>
            {
                UpdateIfChanged();
            }));

            if (_partThickness != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_partThickness, _ =>
                {
                    UpdateIfChanged();
                }));
            }

            if (_partType != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_partType, _ =>
                {
                    UpdateIfChanged();
                }));
            }

            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_pulser.MechanicalSettings.IndexOffset, _ =>
            {
                UpdateIfChanged();
            }));

            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_pulser.MechanicalSettings.SkewAngle, _ =>
            {
                UpdateIfChanged();
            }));

            if (_showCenterLine != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_showCenterLine, _ =>
                {
                    UpdateIfChanged();
                }));
            }

            if (_beamAngleStep != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_beamAngleStep, _ =>
                {
                    UpdateIfChanged();
                }));
            }
        }

        /// <summary>
        /// Every trigger path ends here, so Changed is raised after each rebuild, including one
        /// that leaves the line empty.
        /// </summary>
        private void UpdateIfChanged()
        {
            Update();
            Changed?.Invoke();
        }

        private void Update()
        {
            // Clearing first means an early return below leaves an empty polyline.
            ClearCenterLine();

            INumericProperty<double> skewAngle = _pulser.MechanicalSettings.SkewAngle;
            // The line is kept when the skew is approximately 90 or 270 degrees, or when the show
            // flag is true; otherwise it stays empty and the label is not refreshed.
            if (!Comparison.AreApproximatelyEqual(skewAngle.Value, 90) && !Comparison.AreApproximatelyEqual(skewAngle.Value, 270) && !_showCenterLine.Value)
            {
                return;
            }

            // Pipe line is drawn only if this is not the skewed axial scan orientation
            if (_partType != null && (_partType.Value == PartType.Pipe || _partType.Value == PartType.CurvedPlate) && _specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial)
            {
                UpdatePipeAxialCenterLine();
            }
            else
            {
                UpdateCenterLine();
            }

            // The label is updated only after a line has been built.
            UpdateCenterLineLabel();
        }

        private void UpdateCenterLineLabel()
        {
            if (_formationSettings.Type.Value == FormationType.TotalFocusingMethod)
            {
                _label = string.Empty;
                return;
            }

            _label = CenterLineLabel;
        }

        private void UpdateCenterLine()
        {
            // Finds where axis value zero falls as a ratio of the axis. Example: Start -50 and
            // Range 200 give 0.25.
            double cLineXPosition = -_xAxis.Start.Value / _xAxis.Range.Value;
            var xValue = (float)cLineXPosition;
            // Two points at the same x, with vertical ratios 0 and 1, span the full height of the
            // axis.
            _points.Add(new TwoDimensionalPoint(xValue, 0));
            _points.Add(new TwoDimensionalPoint(xValue, 1));
        }

        private void ClearCenterLine()
        {
            if (_points == null)
            {
                return;
            }

            _points.Clear();
        }

        private void UpdatePipeAxialCenterLine()
        {
            // Without formation contexts, the axial pipe curve cannot be computed and the line
            // stays empty.
            if (_contexts == null)
            {
                return;
            }

            // A zero or negative thickness aborts the rebuild with an exception instead of
            // producing a curve.
            if (_partThickness.Value <= 0)
            {
                throw new InvalidOperationException("Part thickness must be positive");
            }

            const int rayPrecision = 8;
            // Half the outer diameter gives the radius passed to the curve computation.
            var pipeRadius = _specimen.Pipe.OuterDiameter.Value / 2;

            var overlayCodComputer = new OverlayCod();

            var tfm = new FoundationCLI.Geometry3D.LineSegment(new FoundationCLI.Geometry3D.Point(0, 0, 0), new FoundationCLI.Geometry3D.Point(0, 0, _specimen.Pipe.Thickness.Value));
            // The scale passed to OverlayCod is 39.3701 for imperial and 1000 for any other unit
            // system.
            double scale = _unitSystem == UnitSystem.Imperial ? 39.3701 : 1000;

            List<TwoDimensionalPoint> codPoints = overlayCodComputer.GetOverlayCod(_contexts.Value, rayPrecision, pipeRadius, _partThickness.Value, _angleCorrectedBeamFormationPositioningProvider, tfm, scale);

            var pixelCodPoints = new List<TwoDimensionalPoint>();
            foreach (TwoDimensionalPoint codPoint in codPoints)
            {
                // The computed curve points are in axis values and are converted to ratios of the
                // x and y axes one by one.
                pixelCodPoints.Add(new TwoDimensionalPoint(_xAxis.ConvertValueToRatio(codPoint.X), _yAxis.ConvertValueToRatio(codPoint.Y)));
            }

            // Sorting by vertical ratio makes the polyline run monotonically down or up the view,
            // whatever order OverlayCod returned the points in.
            _points.AddRange(pixelCodPoints.OrderBy(p => p.Y).ToList());
            // Extends the curve from its last point vertically to axis value zero, keeping the
            // same x.
            AddFillerLine(_points.LastOrDefault().X);
        }

        private void AddFillerLine(double xPos)
        {
            _points.Add(new TwoDimensionalPoint(xPos, _yAxis.ConvertValueToRatio(0)));
        }


    }
}
