/*
 * Shared base for surface scan views. It owns a compression object, a zooming-mode flag, polyline
 * cursors, an optional scan display offset and a set of change observers that binding fills and
 * unbinding clears. Binding subscribes to the target group's rectification type, so each change
 * recomputes amplitude palette limits, rebinds palette zoom/pan, rebuilds the palette axis and
 * reapplies the model palette. Data-cursor moves go through the display axes: a point is reduced
 * to X or Y by the axis orientation and handed to an overridable MoveDataCursor(axis, double),
 * which does nothing at this level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Data;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Playback;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration.Tofd;
using Minoza.Model.UltrasoundTechnology.Zoom;
using IContext = Minoza.Model.UltrasoundTechnology.IContext;

namespace Minoza.Model.Layout.Scans
{
    internal abstract class SurfaceScanBase : Scan, ISurfaceScan, IScanBase
    {
        private readonly Compression _compression;
        private readonly SimpleValueProperty<bool> _isZoomingModeEnabled;
        private readonly IDisplayAxisFactory _displayAxisFactory;
        private readonly ICursorFactory _cursorFactory;
        /// <summary>
        /// Holds the subscriptions made in BindToConfiguration and HandleZoomingModeStatus;
        /// UnbindConfiguration clears it and Dispose disposes it.
        /// </summary>
        private readonly DisposableComposite _observers = new DisposableComposite();
        private readonly List<IPolylineCursor> _polylineCursors = new List<IPolylineCursor>();
        private bool _disposed;
        /// <summary>
        /// Backing field for IsZoomingModeEnabled, read and written only through the getter and
        /// setter handed to _isZoomingModeEnabled.
        /// </summary>
        private bool _zoomingModeEnabled;

        protected IZoomCommand ZoomCommand;
        public abstract bool IsUsing(AxisType type);

        /// <summary>
        /// True when the group selector offers zero or one value. With no ScanConfiguration the
        /// lifted comparison null &lt;= 1 is false, so a missing configuration counts as
        /// multi-group.
        /// </summary>
        private bool IsSingleGroup =>
            ScanConfiguration?.GroupSelector.AvailableValues.Count <= 1;

        public ICompression Compression
        {
            get { return _compression; }
        }

        public IValueProperty<bool> IsZoomingModeEnabled
        {
            get { return _isZoomingModeEnabled; }
        }

        public bool ContainZoomableAxis
        {
            get { return DisplayAxes.ContainZoomableAxis; }
        }

        public bool ShowPaletteRuler
        {
            get;
            set;
        }
        protected RectificationType RectificationTypeValue
        {
            get { return TargetGroup.AmplitudeSettings.RectificationType.Value; }
        }

        /// <summary>
        /// Zero at this level; derived scans that hold data override it.
        /// </summary>
        public virtual int ScanDataCount
        {
            get { return 0; }
        }
        public IReadOnlyList<IPolylineCursor> PolylineCursors => _polylineCursors;
        public ScanDisplayOffset ScanDisplayOffset { get; private set; }

        IScanDisplayOffset ISurfaceScan.ScanDisplayOffset =>
            ScanDisplayOffset;

        protected SurfaceScanBase(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory, IZoomCommand zoomCommand, IPlaybackCommandManager playbackCommandManager)
            : base(displayAxisFactory, zoomCommand, playbackCommandManager)
        {
            displayAxisFactory.ThrowIfNull();
            cursorFactory.ThrowIfNull();

            _displayAxisFactory = displayAxisFactory;
            _cursorFactory = cursorFactory;
            ZoomCommand = zoomCommand;
            _compression = new Compression();
            // Wraps the private getter and setter, so the property reads and writes
            // _zoomingModeEnabled.
            _isZoomingModeEnabled = new SimpleValueProperty<bool>(
                GetZoomingModeEnabled,
                SetZoomingModeEnabled,
                () => false);
        }

        /// <summary>
        /// Returns early when already disposed or when called with disposing false, so managed
        /// members are released once. The base is disposed first, and _disposed is set only after
        /// every step succeeds.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }
            base.Dispose(true);
            DisplayAxes.Dispose();
            Zoom.Dispose();
            ScanDisplayOffset?.Dispose();
            // Disposes each cursor before the collection is emptied, so removed cursors do not
            // stay alive.
            ClearAndDisposeCursors();
            _compression.Dispose();
            _observers.Dispose();
            _disposed = true;
        }

        private bool GetZoomingModeEnabled()
        {
            return _zoomingModeEnabled;
        }

        private void SetZoomingModeEnabled(bool value)
        {
            _zoomingModeEnabled = value;
        }

        public void AddCursor(IInternalCursor cursor)
        {
            if (cursor == null)
            {
                throw new ArgumentNullException("cursor");
            }
            Cursors.Add(cursor);
        }

        public void ClearAndDisposeCursors()
        {
            foreach (var cursor in Cursors)
            {
                cursor.Dispose();
            }
            Cursors.Clear();
        }

        /// <summary>
        /// Data cursors take the per-axis path, so each axis picks X or Y from its own orientation.
        /// Other usages are passed to the cursor collection as a whole point.
        /// </summary>
        public override void MoveAllCursorsAt(CursorUsage usage, Point pointPosition)
        {
            if (usage == CursorUsage.Data)
            {
                MoveAllDataCursorsAt(pointPosition);
            }
            else
            {
                Cursors.MoveAllAt(usage, pointPosition);
            }
        }

        /// <summary>
        /// Only data cursors whose position-source axis resolves to a display axis are moved; any
        /// other cursor is ignored without error.
        /// </summary>
        public virtual void MoveCursorAt(ITwoDimensionalCursorInteraction cursor, Point pointPosition)
        {
            IDisplayAxis axis;
            if (cursor.Usage == CursorUsage.Data &&
                TryGetDisplayAxisFromPositionSource(cursor.PositionSourceAxisType, out axis))
            {
                MoveDataCursor(axis, pointPosition);
            }
        }

        /// <summary>
        /// Resolves the display axis a cursor's position comes from. Axis types other than scan and
        /// index are looked up directly with no fallback.
        /// </summary>
        private bool TryGetDisplayAxisFromPositionSource(AxisType positionSourceAxisType, out IDisplayAxis displayAxis)
        {
            switch (positionSourceAxisType)
            {
                // A scan source falls back to the volumetric scan axis when the view has no scan
                // axis (a C-scan's); index follows the same rule.
                case AxisType.Scan:
                    return
                        DisplayAxes.DataAxes.TryGetValue(AxisType.Scan, out displayAxis) ||
                        DisplayAxes.DataAxes.TryGetValue(AxisType.VolumetricScan, out displayAxis);
                case AxisType.Index:
                    return
                        DisplayAxes.DataAxes.TryGetValue(AxisType.Index, out displayAxis) ||
                        DisplayAxes.DataAxes.TryGetValue(AxisType.VolumetricIndex, out displayAxis);
                default:
                    return DisplayAxes.DataAxes.TryGetValue(positionSourceAxisType, out displayAxis);
            }
        }

        /// <summary>
        /// Observers are dropped first, so rectification and zoom-mode callbacks stop before the
        /// display offset and the base release their configuration.
        /// </summary>
        public override void UnbindConfiguration()
        {
            _observers.Clear();
            ScanDisplayOffset?.UnbindFromConfiguration();

            base.UnbindConfiguration();
        }

        protected void AddPolylineCursor(IPolylineCursor polylineCursor)
        {
            _polylineCursors.Add(polylineCursor);
        }

        /// <summary>
        /// The rectification trigger needs TargetGroup to be set; it is registered before palette
        /// bindings are refreshed and before the base binds.
        /// </summary>
        protected override void BindToConfiguration()
        {
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                TargetGroup.AmplitudeSettings.RectificationType, OnRectificationTypeChanged));
            RefreshPaletteZoomPanBindings();
            base.BindToConfiguration();
        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        protected override T CreateScanConfiguration<T>(IScanConfigurationFactory scanConfigurationFactory)
        {
            return base.CreateScanConfiguration<T>(scanConfigurationFactory);
        }

        protected virtual void UpdateCursorsVisibility(bool showCursors)
        {
            foreach (var axisCursor in Cursors)
            {
                axisCursor.IsVisible.Value = showCursors;
            }
        }

        /// <summary>
        /// Label visibility covers both axis cursors and two-dimensional cursors, while
        /// UpdateCursorsVisibility touches only axis cursors.
        /// </summary>
        protected virtual void UpdateCursorLabelsVisibility(bool showCursorLabels)
        {
            foreach (var axisCursor in Cursors)
            {
                axisCursor.IsLabelVisible.Value = showCursorLabels;
            }

            foreach (var cursor in TwoDimensionalCursors)
            {
                cursor.IsLabelVisible.Value = showCursorLabels;
            }
        }

        /// <summary>
        /// Does nothing unless ShowPaletteRuler is set. Otherwise it builds an axis for the active
        /// palette type from that type's zoom/pan and replaces every existing palette axis with it.
        /// Limits are then recomputed only for Amplitude or Position palettes; other types keep the
        /// factory's defaults.
        /// </summary>
        protected void CreatePaletteAxis(IPalettesState referencePaletteState)
        {
            if (!ShowPaletteRuler)
            {
                return;
            }
            PaletteType paletteType = ActivePaletteType;
            IZoomPan zoomPan = TargetGroup.Zooms.GetZoomPan(paletteType);
            IInternalDisplayAxis displayAxis = _displayAxisFactory.Create(paletteType, TargetGroup.ID, referencePaletteState, zoomPan);
            // Old axes are disposed and removed after the new one is built, so the container ends
            // with a single entry for the active type.
            ClearAllPalettesAxis();
            DisplayAxes.InternalPaletteAxes.Add(paletteType, displayAxis);
            UpdatePaletteAxisModelPaletteBinding();
            if (paletteType == PaletteType.Amplitude)
            {
                UpdateAmplitudePaletteAxisLimits(DisplayAxes);
            }
            else if (paletteType == PaletteType.Position)
            {
                UpdatePositionPaletteAxisLimits(DisplayAxes);
            }
        }

        protected void HandleZoomingModeStatus(IValueProperty<bool> zoomingModeStatus)
        {
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(zoomingModeStatus, OnZoomingModeStatusChanged));
        }

        /// <summary>
        /// When the factory declines to create a cursor for this axis and usage, nothing is added.
        /// </summary>
        protected void CreateAndAddCursor(IInternalDisplayAxis axis, CursorUsage usage, INumericProperty<double> source)
        {
            IInternalCursor cursor;
            if (!_cursorFactory.TryCreate(axis, usage, source, out cursor))
            {
                return;
            }
            AddCursor(cursor);
        }

        /// <summary>
        /// Same as CreateAndAddCursor, but the label shows a TOFD-converted value in the TOFD label
        /// colour, governed by whether the group's TOFD wedge delay is calibrated.
        /// </summary>
        protected void CreateAndAddTofdCursor(IInternalDisplayAxis axis, CursorUsage usage, INumericProperty<double> source)
        {
            IInternalCursor cursor;
            if (!_cursorFactory.TryCreate(axis, usage, source, out cursor))
            {
                return;
            }
            TofdMeasurementValueConverter converter = TofdMeasurementValueConverterFactory.Create(TargetGroup);
            IValueProperty<bool> shouldShowConvertedLabelProperty = TargetGroup.CalibrationStates.TofdWedgeDelayCalibrated;
            cursor.SetLabelValueConverter(converter, UltrasoundColors.CursorLabelColorForTofd, shouldShowConvertedLabelProperty);
            AddCursor(cursor);
        }

        /// <summary>
        /// Empty here; derived scans override it to position their data cursors.
        /// </summary>
        protected virtual void MoveDataCursor(IDisplayAxis axis, double position)
        {
        }

        /// <summary>
        /// Skipped for single-group configurations, leaving ScanDisplayOffset as it was (null if
        /// never created). Otherwise the offset is created on first use and rebound on every call.
        /// </summary>
        protected virtual void UpdateScanDisplayOffset(IPatchAxisContainer patchAxisContainer, IProbePositioning probePositioning, IDataArea dataArea,
            IObservableValue<double> scanOffset, IValueProperty<IContext> currentContext, Func<IReadOnlyList<int>> getBeamScanOffsets)
        {
            if (IsSingleGroup)
            {
                return;
            }
            ScanDisplayOffset ??= new ScanDisplayOffset();
            ScanDisplayOffset.BindToConfiguration(patchAxisContainer, probePositioning, dataArea, scanOffset, currentContext, getBeamScanOffsets);
        }

        private void ClearAllPalettesAxis()
        {
            var paletteAxes = DisplayAxes.InternalPaletteAxes;
            foreach (var invalidPaletteAxis in paletteAxes)
            {
                invalidPaletteAxis.Value.Dispose();
            }
            paletteAxes.Clear();
        }

        private void OnZoomingModeStatusChanged(bool zoomingModeStatus)
        {
            Zoom.IsZoomingModeEnabled.Value = zoomingModeStatus;
        }

        /// <summary>
        /// When ShowPaletteRuler is off, CreatePaletteAxis returns at once, so the outer limit and
        /// palette updates still apply to any axes already present.
        /// </summary>
        private void OnRectificationTypeChanged(RectificationType rectificationType)
        {
            UpdateAmplitudePaletteAxisLimits(DisplayAxes);
            RefreshPaletteZoomPanBindings();
            CreatePaletteAxis(ScanConfiguration.PalettesState);
            UpdatePaletteAxisModelPaletteBinding();
        }

        /// <summary>
        /// Silently does nothing when no palette axis exists for the active palette type, for
        /// example when the ruler is hidden.
        /// </summary>
        protected void UpdatePaletteAxisModelPaletteBinding()
        {
            IInternalDisplayAxis displayAxis;
            if (!DisplayAxes.InternalPaletteAxes.TryGetValue(ActivePaletteType, out displayAxis))
            {
                return;
            }

            displayAxis.InternalElements.SetModelPalette(ActivePalette.Value);
        }

        private void MoveAllDataCursorsAt(Point pointPosition)
        {
            foreach (var axis in DisplayAxes.DataAxes.Values)
            {
                MoveDataCursor(axis, pointPosition);
            }
        }

        /// <summary>
        /// Example: a horizontal axis given point (120, 45) receives 120; a vertical axis receives
        /// 45.
        /// </summary>
        protected virtual void MoveDataCursor(IDisplayAxis axis, Point pointPosition)
        {
            double correctedPosition = ChoosePositionFromAxisOrientation(axis.Orientation, pointPosition);
            MoveDataCursor(axis, correctedPosition);
        }

        protected static double ChoosePositionFromAxisOrientation(Orientation orientation, Point pointPosition)
        {
            return orientation == Orientation.Horizontal ? pointPosition.X : pointPosition.Y;
        }
    }
}
