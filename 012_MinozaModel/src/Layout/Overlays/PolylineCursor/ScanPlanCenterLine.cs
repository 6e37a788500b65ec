/*
 * Draws a dotted vertical line at the weld reference position on the volumetric index axis, in the
 * Side perspective only, labelled "C L" unless some device group uses the total focusing method.
 * BindToConfiguration swaps event subscriptions to the new axis, patch and devices without
 * rebuilding. Update, which the axis and axis-reference events call, rebuilds the line and always
 * raises Changed, while a formation-type change only recomputes the label and raises Changed when
 * the text differs. The line's x is the patch's secondary-axis reference converted into the axis
 * unit and expressed as a fraction of the axis range.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.DataArea;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
    /// <summary>
    /// Display a vertical center line in the Scan Plan axis to indicate weld position
    /// </summary>
    public sealed class ScanPlanCenterLine : PolylineCursorBase, IPolylineCursor, IDisposable
    {
        /// <summary>
        /// Holds only _points, added in the constructor, so Segments is one polyline refilled in
        /// place.
        /// </summary>
        private readonly List<IReadOnlyList<TwoDimensionalPoint>> _segments;
        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>();
        
        private IAxis _volumetricIndexAxis;
        private ISpecimen _specimen;
        private IPatch _patch;
        private Perspective _perspective;
        private SceneType _sceneType;
        private IDevices _devices;
        /// <summary>
        /// Starts empty and is set only when a line is drawn or the formation type changes.
        /// </summary>
        private string _label = string.Empty;

        public event Action Changed;

        public Color Color { get; } = new Color(255, 0, 255, 0);
        public Color ContrastColor { get; } = new Color(255, 0, 255, 0);
        public int DashSize => 10;
        public LineStyle DashStyle => LineStyle.Dot;
        public int Thickness => 2;
        public bool IsBlinking => false;
        public string Label => _label;
        public int FontSize => 16;
        public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

        public ScanPlanCenterLine()
        {
            _segments = new List<IReadOnlyList<TwoDimensionalPoint>> { _points };
        }

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        public void BindToConfiguration(
            IDevices devices,
            IAxis volumetricIndexAxis,
            ISpecimen specimen,
            IPatch patch,
            Perspective perspective,
            SceneType sceneType)
        {
            // Detaches from the previous axis, patch and devices before the fields are
            // overwritten.
            UnsubscribeFromEvents();

            _devices = devices;
            _volumetricIndexAxis = volumetricIndexAxis;
            _specimen = specimen;
            _patch = patch;
            _perspective = perspective;
            _sceneType = sceneType;

            // No rebuild here: the line keeps its old points until Update or SetPerspective runs.
            SubscribeToEvents();
        }

        public void UnbindFromConfiguration()
        {
            // Unbinding does not call Update; the next rebuild draws nothing because the axis is
            // then null.
            UnsubscribeFromEvents();

            _devices = null;
            _volumetricIndexAxis = null;
            _specimen = null;
        }

        public void SetPerspective(Perspective perspective)
        {
            // No equality check: every call rebuilds and raises Changed.
            _perspective = perspective;
            Update();
        }

        public void Update()
        {
            UpdateCenterLine();
            // Changed is raised even when the points come out the same.
            Changed?.Invoke();
        }

        private void SubscribeToEvents()
        {
            if (_volumetricIndexAxis != null)
            {
                _volumetricIndexAxis.Start.PropertyChanged += OnAxisPropertyChanged;
                _volumetricIndexAxis.Range.PropertyChanged += OnAxisPropertyChanged;
            }

            if (_patch != null)
            {
                _patch.AxisReferenceChanged += OnAxisReferenceChanged;
            }

            if (_devices != null)
            {
                _devices.MultiDeviceFormationNotifier.CurrentFormationTypeChanged += OnCurrentFormationTypeChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_volumetricIndexAxis != null)
            {
                _volumetricIndexAxis.Start.PropertyChanged -= OnAxisPropertyChanged;
                _volumetricIndexAxis.Range.PropertyChanged -= OnAxisPropertyChanged;
            }

            if (_patch != null)
            {
                _patch.AxisReferenceChanged -= OnAxisReferenceChanged;
            }

            if (_devices != null)
            {
                _devices.MultiDeviceFormationNotifier.CurrentFormationTypeChanged -= OnCurrentFormationTypeChanged;
            }
        }

        private void OnAxisPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes of the axis start or range trigger a rebuild.
            if (e.PropertyName != nameof(IValueProperty<int>.Value))
            {
                return;
            }

            Update();
        }

        private void OnAxisReferenceChanged()
        {
            Update();
        }

        private void OnCurrentFormationTypeChanged()
        {
            // Only the label is refreshed here, not the line, and Changed fires only when the text
            // differs.
            var newLabel = GetCenterLineLabel();
            if (_label != newLabel)
            {
                _label = newLabel;
                Changed?.Invoke();
            }
        }

        private void UpdateCenterLine()
        {
            _points.Clear();

            // Each check below leaves the line empty: part-and-weld or scanning scenes, any
            // perspective but Side, no index axis, or a specimen that is null or has no weld.
            if (_sceneType == SceneType.PartAndWeld)
            {
                return;
            }

            if (_sceneType == SceneType.Scanning)
            {
                return;
            }

            if (_perspective != Perspective.Side)
            {
                return;
            }

            if (_volumetricIndexAxis == null)
            {
                return;
            }

            if (_specimen?.HasWeld != true)
            {
                return;
            }

            // Fraction of the way along the axis: reference 20, start 0 and range 80 give 0.25;
            // the value is not clamped, so a reference outside the axis gives a position below 0
            // or above 1.
            var position = (GetCenterLine() - _volumetricIndexAxis.Start.Value) / _volumetricIndexAxis.Range.Value;

            // The two points span the full height from 0 to 1, which makes the line vertical.
            _points.Add(new TwoDimensionalPoint(position, 0));
            _points.Add(new TwoDimensionalPoint(position, 1));

            // The label is only recomputed when a line is actually drawn.
            UpdateCenterLineLabel();
        }

        private double GetCenterLine()
        {
            // These zero returns are not reached from UpdateCenterLine, which already requires a
            // welded specimen.
            if (_specimen == null)
            {
                return 0;
            }

            if (!_specimen.HasWeld)
            {
                return 0;
            }

            // The secondary-axis reference is taken as millimetres and converted into the unit of
            // the axis start, so it can be compared with Start and Range.
            return UnitUtils.Convert(_patch.SecondaryAxisReference, UnitType.Millimeter, _volumetricIndexAxis.Start.Unit);
        }

        private void UpdateCenterLineLabel()
        {
            _label = GetCenterLineLabel();
        }

        private string GetCenterLineLabel()
        {
            if (_devices == null)
            {
                return "C L";
            }

            // Any group on any device using the total focusing method suppresses the label with an
            // empty string; otherwise, as with no devices, the label is "C L".
            foreach (var device in _devices.Items)
            {
                foreach (var group in device.Groups)
                {
                    if (group.FormationSettings.Type.Value == FormationType.TotalFocusingMethod)
                    {
                        return string.Empty;
                    }
                }
            }

            return "C L";
        }
    }
}
