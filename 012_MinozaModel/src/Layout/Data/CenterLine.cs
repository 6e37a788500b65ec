/*
 * Draws a dashed center-line cursor labelled "C L" as points in axis ratios. BindToConfiguration
 * picks the beam angle step from the formation type and the part thickness from the part type. It
 * then builds the points and registers triggers on the axes, part, probe index offset and skew
 * angle, show flag and beam step; any of them rebuilds the line and raises Changed. The line
 * appears only at a skew near 90 or 270 or when the show flag is set. Axial pipes get a curve
 * built from OverlayCod's per-module points, and every other case gets a vertical line.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Layout.Data
{
    public sealed class CenterLine : IPolylineCursor
    {
        public event Action Changed;

        public Color Color => new Color(0xFF, 0x00, 0xFF, 0x00);

        public Color ContrastColor => new Color(0xFF, 0x00, 0xFF, 0x00);

        public int DashSize => 10;

        public LineStyle DashStyle => LineStyle.Dashed;

        public int Thickness => 2;

        public bool IsBlinking => false;

        public string Label => "C L";

        public int FontSize => 16;

        public IReadOnlyList<TwoDimensionalPoint> Points => _points;

        public void BindToConfiguration(IAxis xAxis, IAxis yAxis, ISpecimen specimen, IFormationSettings formationSettings, IBeamFormationPositioningProvider angleCorrectedBeamFormationPositioningProvider, IProbe pulser, IValueProperty<bool> showCenterLine)
        {
            _xAxis = xAxis;
            _yAxis = yAxis;
            _specimen = specimen;
            _formationSettings = formationSettings;
            _contexts = formationSettings.Contexts;
            _angleCorrectedBeamFormationPositioningProvider = angleCorrectedBeamFormationPositioningProvider;
            _pulser = pulser;
            _showCenterLine = showCenterLine;

            if (_formationSettings != null)
            {
                // Only sectorial and compound formations have a beam angle step to watch; other
                // types set it to null so Subscribe skips that trigger.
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
                _partType = specimen.PartType;
                switch (_partType.Value)
                {
                    case PartType.Plate:
                        _partThickness = specimen.Plate.Thickness;
                        break;
                    case PartType.Bar:
                        // A bar returns here before UpdateIfChanged and Subscribe, so it gets no
                        // points and no triggers. Any other unlisted part type throws after the
                        // fields above have already been stored.
                        return;
                    case PartType.Pipe:
                        _partThickness = specimen.Pipe.Thickness;
                        break;
                    default:
                        throw new NotSupportedException("PartType not supported");
                }
            }
            UpdateIfChanged();
            Subscribe();
        }

        public void UnbindFromConfiguration()
        {
            // Each trigger from Subscribe is disposed and dropped, and the points are cleared
            // without raising Changed. _partType and _beamAngleStep keep their values until the
            // next bind assigns them.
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

        private void Subscribe()
        {
            // The axes and pulser are required here. Thickness, part type, show flag and beam step
            // are optional and watched only when present, and every trigger runs the same full
            // rebuild.
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_xAxis.Start, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_xAxis.Range, _ => UpdateIfChanged()));

            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_yAxis.Start, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_yAxis.End, _ => UpdateIfChanged()));

            if (_partThickness != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_partThickness, _ => UpdateIfChanged()));
            }

            if (_partType != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_partType, _ => UpdateIfChanged()));
            }

            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_pulser.MechanicalSettings.IndexOffset, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_pulser.MechanicalSettings.SkewAngle, _ => UpdateIfChanged()));

            if (_showCenterLine != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_showCenterLine, _ => UpdateIfChanged()));
            }

            if (_beamAngleStep != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_beamAngleStep, _ => UpdateIfChanged()));
            }
        }

        private void UpdateIfChanged()
        {
            // Despite its name, this rebuilds unconditionally and raises Changed on every call,
            // whether or not the points differ.
            Update();
            Changed?.Invoke();
        }

        private void Update()
        {
            // The points are cleared first so the early return below leaves an empty line rather
            // than a stale one.
            ClearCenterLine();
            var skewAngle = _pulser.MechanicalSettings.SkewAngle;

            // When the skew is near neither 90 nor 270, _showCenterLine must be bound because its
            // value is read. For example, a skew of 0 with the flag false hides the line.
            if (!skewAngle.Value.AreApproximatelyEqual(90) && !skewAngle.Value.AreApproximatelyEqual(270) && !_showCenterLine.Value)
            {
                // Only show center line at a skew angle of 90 or 270, unless it is explicitly requested.
                return;
            }

            if (_partType != null && _partType.Value == PartType.Pipe && _specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial)
            {
                // Pipe owns X axis so calls will be routed into Pipe.
                UpdatePipeAxialCenterLine();
            }
            else
            {
                UpdateCenterLine();
            }
        }

        private void UpdateCenterLine()
        {
            // Center line is a vertical line in the middle of element 0, as defined by the ScanLine.
            // Center of element 0 is given by the difference between the offset index system and the axes.
            // Element spacing is constant, so element 0 is central to the other elements.
            float centerPos = (float)(-_xAxis.Start.Value / _xAxis.Range.Value);
            _points.Add(new TwoDimensionalPoint(centerPos, 0));
            _points.Add(new TwoDimensionalPoint(centerPos, 1));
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
            if (_contexts == null)
            {
                return;
            }

            // Missing contexts just leave the line empty, whereas a zero or negative thickness
            // throws before any geometry work.
            if (_partThickness.Value <= 0)
            {
                throw new InvalidOperationException("Part thickness must be positive");
            }

            const int numberOfModules = 8;

            double pipeOuterRadius = _specimen.Pipe.OuterRadius.Value;
            double partThickness = _partThickness.Value;

            OverlayCod overlayCod = new OverlayCod();

            // The reference segment runs from the origin along Z to the pipe wall thickness and is
            // passed to OverlayCod with the contexts, outer radius and module count.
            var axis = new LineSegment(new Point(0, 0, 0), new Point(0, 0, _specimen.Pipe.Thickness.Value));

            var listOfPointsByModule = overlayCod.GetOverlayCod(_contexts.Value, numberOfModules, pipeOuterRadius, partThickness, _angleCorrectedBeamFormationPositioningProvider, axis);

            // The above method returns points by X module. We need to sort by depth. We can calculate the index to x ratio here, so we'll just produce absolute points
            // for the ordering and then convert to ratios on the resulting ordered list.
            List<TwoDimensionalPoint> absoluteCenterLinePoints = new List<TwoDimensionalPoint>();
            // Walking from module 7 down to 0 matters beyond the sort, because OrderBy is stable
            // and points with equal Y keep this reversed module order.
            for (int module = numberOfModules - 1; module >= 0; module--)     // The order of modules is wrong if we start from 0, so we start at the end and go to the beginning.
            {
                var listOfPoints = listOfPointsByModule[module];
                foreach (TwoDimensionalPoint point in listOfPoints)
                {
                    // Each point is converted to axis ratios here, so the sort below orders by y
                    // ratio.
                    absoluteCenterLinePoints.Add(new TwoDimensionalPoint(_xAxis.ConvertValueToRatio(point.X), _yAxis.ConvertValueToRatio(point.Y)));
                }
            }

            // Order the list and extend to the top
            _points.AddRange(absoluteCenterLinePoints.OrderBy(p => p.Y).ToList());

            // Extend line to the top with the same X ratio as the element spacing changes along the center line.
            AddFillerLine(_points.LastOrDefault().X);
        }

        private void AddFillerLine(double xPos)
        {
            // After the sort, the X passed in comes from the point with the largest y ratio. This
            // appends one point at the y ratio of value 0, extending the curve vertically without
            // clearing the earlier points.
            _points.Add(new TwoDimensionalPoint(xPos, _yAxis.ConvertValueToRatio(0)));
        }

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        /// <summary>
        /// These are the triggers owned by this cursor, one per watched property; they are created
        /// in Subscribe and disposed in UnbindFromConfiguration.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();
        private IAxis _yAxis;
        private IValueProperty<double> _partThickness;
        private ISpecimen _specimen;
        private IAxis _xAxis;
        private IValueProperty<IContextCollection> _contexts;          // Contexts contains the Element Delays (needed for snell correction)
        private IBeamFormationPositioningProvider _angleCorrectedBeamFormationPositioningProvider;
        private IProbe _pulser;
        private IValueProperty<PartType> _partType;
        /// <summary>
        /// This readonly list is reused for every rebuild, and Points exposes this same instance,
        /// so readers see it change in place.
        /// </summary>
        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>();
        private IValueProperty<bool> _showCenterLine;
        private IFormationSettings _formationSettings;
        private IValueProperty<double> _beamAngleStep;
    }
}
