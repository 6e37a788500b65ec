/*
 * Holds the state shared by scans drawn on display axes: reference-amplitude and position
 * indicators, measure and reference cursors, a palette axis, a scan display offset, and flags for
 * zooming mode, indicator visibility and signal appearance. Derived scans build axes and cursors
 * through the protected helpers, which use the axis and cursor factories given at construction.
 * Binding to a configuration first pushes its cursor and cursor-label visibility onto the cursors
 * already present, then subscribes to later changes. Unbinding disposes those subscriptions and
 * detaches the display offset. A data-cursor move is split per data axis into one coordinate,
 * chosen by the axis orientation, and handed to an overridable hook.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Playback;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;
using IContext = Minoza.Model.UltrasoundTechnology.IContext;

#endregion

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Base class for any scan with curved axes an signals (B-Scan, C-Scan etc.). 
    /// </summary>
    internal abstract partial class PolylineScanBase : Scan, IPolylineScan, IScanBase
    {
        #region Private Fields

        /// <summary>
        /// Exposed read-only through ReferenceAmplitudeIndicators; Dispose disposes every entry
        /// before clearing the list.
        /// </summary>
        private readonly List<ReferenceAmplitudeIndicator> _referenceAmplitudeIndicators;
        /// <summary>
        /// Observable, so consumers of PositionIndicators can follow additions and removals made by
        /// the protected helpers.
        /// </summary>
        private readonly LocalObservableList<PositionIndicator> _positionIndicators;
        /// <summary>
        /// These three flags start false and are only exposed by this class.
        /// </summary>
        private readonly SimpleValueProperty<bool> _isZoomingModeEnabled;
        private readonly SimpleValueProperty<bool> _areReferenceAmplitudeIndicatorsVisible;
        private readonly SimpleValueProperty<bool> _arePositionIndicatorsVisible;
        private readonly SimpleChoiceProperty<SignalAppearanceType> _signalAppearance;
        private readonly IDisplayAxisFactory _displayAxisFactory;
        private readonly ICursorFactory _cursorFactory;

        /// <summary>
        /// Set at the end of Dispose, so a second Dispose call returns without running the teardown
        /// again.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Holds the two triggers created at bind time; UnbindConfiguration disposes and empties
        /// it, so a later rebind does not add a second pair of handlers.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();

        #endregion

        #region Constructors

        /// <summary>
        /// The display axis factory and zoom command are checked and passed to the base; both
        /// factories are kept for later axis and cursor creation.
        /// </summary>
        protected PolylineScanBase(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory, IZoomCommand zoomCommand, IPlaybackCommandManager playbackCommandManager)
            : base(displayAxisFactory, zoomCommand, playbackCommandManager) {
            displayAxisFactory.ThrowIfNull("displayAxisFactory");
            zoomCommand.ThrowIfNull("zoomCommand");

            _displayAxisFactory = displayAxisFactory;
            _cursorFactory = cursorFactory;

            _referenceAmplitudeIndicators = new List<ReferenceAmplitudeIndicator>();
            _positionIndicators = new LocalObservableList<PositionIndicator>(null);
            
            _isZoomingModeEnabled = PropertiesUtils.CreateSimpleValueProperty(false);
            _areReferenceAmplitudeIndicatorsVisible = PropertiesUtils.CreateSimpleValueProperty(false);
            _arePositionIndicatorsVisible = PropertiesUtils.CreateSimpleValueProperty(false);
            
            _signalAppearance = CreateSignalAppearanceProperty();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the reference amplitude indicators.
        /// </summary>
        public IReadOnlyList<ILineIndicator> ReferenceAmplitudeIndicators {
            get {
                return _referenceAmplitudeIndicators;
            }
        }

        /// <summary>
        /// Gets the position indicators.
        /// </summary>
        public IObservableReadOnlyList<ILineIndicator> PositionIndicators {
            get {
                return _positionIndicators;
            }
        }

        /// <summary>
        /// Gets a property indicating whether zooming mode is enabled or not.
        /// </summary>
        public IValueProperty<bool> IsZoomingModeEnabled {
            get {
                return _isZoomingModeEnabled;
            }
        }

        /// <summary>
        /// Gets a property indicating whether reference amplitude indicators are visible.
        /// </summary>
        public IValueProperty<bool> AreReferenceAmplitudeIndicatorsVisible {
            get {
                return _areReferenceAmplitudeIndicatorsVisible;
            }
        }

        /// <summary>
        /// Gets a property indicating whether position indicators are visible.
        /// </summary>
        public IValueProperty<bool> ArePositionIndicatorsVisible {
            get {
                return _arePositionIndicatorsVisible;
            }
        }

        /// <summary>
        /// Gets the signal appearance.
        /// </summary>
        public IChoiceProperty<SignalAppearanceType> SignalAppearance {
            get {
                return _signalAppearance;
            }
        }

        /// <summary>
        /// Gets the display offset of the scan.
        /// </summary>
        public ScanDisplayOffset ScanDisplayOffset { get; private set; }

        /// <summary>
        /// Returns the same object as the public property; it stays null until
        /// UpdateScanDisplayOffset runs with more than one group.
        /// </summary>
        IScanDisplayOffset IPolylineScan.ScanDisplayOffset {
            get {
                return ScanDisplayOffset;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the scan contains a zoomable axis.
        /// </summary>
        public bool ContainZoomableAxis {
            get {
                return DisplayAxes.ContainZoomableAxis;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a value indicating whether the scan uses the given axis type.
        /// </summary>
        /// <param name="type">The axis type.</param>
        public abstract bool IsUsing(AxisType type);

        #endregion

        #region Implementation of IScan

        /// <summary>
        /// Moves all the cursors to the given point position according to the requested usage.
        /// </summary>
        /// <param name="usage">The value indicating cursor to move.</param>
        /// <param name="pointPosition">The position to move the cursor at.</param>
        public override void MoveAllCursorsAt(CursorUsage usage, Point pointPosition) {
            // Data cursors are moved per display axis through MoveDataCursor, so derived scans
            // decide how the position is applied; every other usage is delegated to the cursor
            // collection.
            if (usage == CursorUsage.Data) {
                MoveAllDataCursorsAt(pointPosition);
                return;
            }
            
            Cursors.MoveAllAt(usage, pointPosition);
        }

        public override void UnbindConfiguration() {
            // Disposing the triggers stops the show-cursor handlers from firing after unbinding;
            // clearing the list lets BindToConfiguration add a fresh pair.
            _observers.ForEach(observer => observer.Dispose());
            _observers.Clear();
            // The offset may never have been created, for example with a single group.
            ScanDisplayOffset?.UnbindFromConfiguration();
            base.UnbindConfiguration();
        }

        #endregion

        #region Private Properties

        private bool IsSingleGroup {
            get {
                var config = ScanConfiguration;
                // A missing configuration gives false, so such a scan is not treated as
                // single-group. Example: three available groups gives false; one or zero gives
                // true.
                return config != null && config.GroupSelector.AvailableValues.Count <= 1;
            }
        }

        #endregion

        #region Protected Methods

        protected virtual void UpdateScanDisplayOffset(IPatchAxisContainer patchAxisContainer, IProbePositioning probePositioning, IDataArea dataArea, IObservableValue<double> scanOffset, IValueProperty<IContext> currentContext, Func<IReadOnlyList<int>> getBeamScanOffset) {
            // With at most one group the method returns at once; an offset created by an earlier
            // call is left as it was.
            if (IsSingleGroup) {
                return;
            }

            // Created once and reused; later calls only rebind it to the new inputs.
            if (ScanDisplayOffset == null) {
                ScanDisplayOffset = new ScanDisplayOffset();
            }

            ScanDisplayOffset.BindToConfiguration(patchAxisContainer, probePositioning, dataArea, scanOffset, currentContext, getBeamScanOffset);
        }

        protected override void BindToConfiguration() {
            // The cursors get the current configuration values before the triggers are registered,
            // so they start in the right state and then follow later changes.
            base.BindToConfiguration();
            UpdateCursorVisibility();
            RegisterToModelEvents();
        }

        protected void UpdateCursorVisibility() {
            // Applies only to cursors already in the collection; cursors added afterwards keep
            // their own visibility until the next change or the next call here.
            OnShowCursorsChanged(ScanConfiguration.ShowCursors.Value);
            OnShowCursorValuesChanged(ScanConfiguration.ShowCursorValues.Value);
        }

        protected void AddCursor(IInternalCursor cursor) {
            if (cursor == null) {
                throw new ArgumentNullException("cursor");
            }

            Cursors.Add(cursor);
        }

        protected void ClearAndDisposeCursors() {
            // Each cursor is disposed before the collection is emptied, so no disposed cursor
            // stays reachable through Cursors.
            foreach (IInternalCursor cursor in Cursors) {
                cursor.Dispose();
            }

            Cursors.Clear();
        }

        protected override void Dispose(bool disposing) {
            // The teardown runs only once and only for explicit disposal; with disposing false
            // nothing is released.
            if (_disposed || !disposing) {
                return;
            }

            // The base teardown runs first, then the axes, zoom and offset owned by this scan.
            base.Dispose(true);
            DisplayAxes.Dispose();
            Zoom.Dispose();
            ScanDisplayOffset?.Dispose();

            // Indicators are disposed and then removed, leaving an empty list behind.
            _referenceAmplitudeIndicators.ForEach(indicator => indicator.Dispose());
            _referenceAmplitudeIndicators.Clear();

            // Position indicators are disposed and removed before the observable list itself is
            // disposed.
            ClearIndicators();
            _positionIndicators.Dispose();

            // Cursors are disposed before the cursor collection that holds them.
            ClearAndDisposeCursors();
            Cursors.Dispose();

            _disposed = true;
        }

        protected void AddReferenceAmplitudeIndicator(ReferenceAmplitudeIndicator referenceAmplitudeIndicator) {
            _referenceAmplitudeIndicators.Add(referenceAmplitudeIndicator);
        }

        protected void ClearReferenceAmplitudeIndicators() {
            // Only empties the list; unlike Dispose, it does not dispose the removed indicators.
            _referenceAmplitudeIndicators.Clear();
        }

        protected void AddPositionIndicator(PositionIndicator positionIndicator) {
            _positionIndicators.Add(positionIndicator);
        }

        protected void RemoveAndDisposePositionIndicator(PositionIndicator positionIndicator) {
            // Removal comes first so list observers stop seeing the indicator before it is
            // disposed; the caller must not use it afterwards.
            _positionIndicators.Remove(positionIndicator);
            positionIndicator.Dispose();
        }

        protected void CreateCursors(AxisType axisType, INumericProperty<double> measurePositionSource, INumericProperty<double> referencePositionSouce) {
            IInternalDisplayAxis axis;
            // The data axis of the requested type must already exist; otherwise an
            // InvalidOperationException names the missing axis type.
            if (!DisplayAxes.InternalDataAxes.TryGetValue(axisType, out axis)) {
                throw new InvalidOperationException(string.Format("Must create '{0}' axis before adding position cursors.", axisType));
            }

            IInternalCursor measureCursor;
            // A null source skips that cursor, and the factory may decline to create one, so a
            // scan can end up with a measure cursor, a reference cursor, both or neither.
            if (measurePositionSource != null && _cursorFactory.TryCreate(axis, CursorUsage.Measure, measurePositionSource, out measureCursor)) {
                AddCursor(measureCursor);
            }

            IInternalCursor referenceCursor;
            if (referencePositionSouce != null && _cursorFactory.TryCreate(axis, CursorUsage.Reference, referencePositionSouce, out referenceCursor)) {
                AddCursor(referenceCursor);
            }
        }

        protected void CreateCursors(IDisplayAxis axis, INumericProperty<double> measurePositionSource, INumericProperty<double> referencePositionSouce) {
            IInternalCursor measureCursor;
            // Unlike the overload above, null sources are passed on to the factory, which alone
            // decides whether a cursor is created.
            if (_cursorFactory.TryCreate(axis, CursorUsage.Measure, measurePositionSource, out measureCursor)) {
                AddCursor(measureCursor);
            }

            IInternalCursor referenceCursor;
            if (_cursorFactory.TryCreate(axis, CursorUsage.Reference, referencePositionSouce, out referenceCursor)) {
                AddCursor(referenceCursor);
            }
        }

        protected void CreatePaletteAxis(IPalettesState referencePaletteState, IZooms groupZoomAccessor) {
            // The active palette type selects both the zoom/pan state and the kind of axis built.
            PaletteType paletteType = ActivePaletteType;
            IZoomPan zoomPan = groupZoomAccessor.GetZoomPan(paletteType);
            IInternalDisplayAxis paletteAxis = _displayAxisFactory.Create(paletteType, GroupId, referencePaletteState, zoomPan);

            // Clearing before adding leaves exactly one palette axis, the one for the active
            // palette type.
            DisplayAxes.InternalPaletteAxes.Clear();
            DisplayAxes.InternalPaletteAxes.Add(paletteType, paletteAxis);

            // Only the amplitude palette axis gets its limits updated here; other palette types
            // keep the limits from the factory.
            if (paletteType == PaletteType.Amplitude) {
                UpdateAmplitudePaletteAxisLimits(DisplayAxes);
            }
        }

        /// <summary>
        /// Empty by default, so data-cursor moves have no effect unless a derived scan overrides
        /// this.
        /// </summary>
        protected virtual void MoveDataCursor(IDisplayAxis axis, double position) {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The choice lives only in this closure; every appearance can be chosen.
        /// </summary>
        private static SimpleChoiceProperty<SignalAppearanceType> CreateSignalAppearanceProperty() {
            var currentValue = default(SignalAppearanceType);
            return new SimpleChoiceProperty<SignalAppearanceType>(() => currentValue,
                                                                  value => currentValue = value,
                                                                  (SignalAppearanceType[])Enum.GetValues(typeof(SignalAppearanceType)),
                                                                  () => false);
        }

        private void RegisterToModelEvents() {
            // Both triggers are stored so UnbindConfiguration can dispose them.
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger<bool>(ScanConfiguration.ShowCursors, OnShowCursorsChanged));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger<bool>(ScanConfiguration.ShowCursorValues, OnShowCursorValuesChanged));
        }

        private void ClearIndicators() {
            foreach (PositionIndicator indicator in _positionIndicators) {
                indicator.Dispose();
            }

            _positionIndicators.Clear();
        }

        private void OnShowCursorsChanged(bool showCursors) {
            // Each cursor is cast to ILineIndicator, so a cursor that does not implement it makes
            // this throw InvalidCastException.
            foreach (IInternalCursor cursor in Cursors) {
                ((ILineIndicator)cursor).IsVisible.Value = showCursors;
            }
        }

        private void OnShowCursorValuesChanged(bool showCursorValues) {
            foreach (IInternalCursor cursor in Cursors) {
                ((ILineIndicator)cursor).IsLabelVisible.Value = showCursorValues;
            }
        }

        private void MoveAllDataCursorsAt(Point pointPosition) {
            // Every data axis receives the same pointer position; each one takes only the
            // coordinate that matches its orientation.
            foreach (IDisplayAxis axis in DisplayAxes.DataAxes.Values) {
                MoveDataCursor(axis, pointPosition);
            }
        }

        private void MoveDataCursor(IDisplayAxis axis, Point pointPosition) {
            double position = ChoosePositionFromAxisOrientation(axis.Orientation, pointPosition);
            MoveDataCursor(axis, position);
        }

        private static double ChoosePositionFromAxisOrientation(Orientation orientation, Point pointPosition) {
            // Example: for the point (120, 45), a horizontal axis gets 120 and any other
            // orientation gets 45.
            return orientation == Orientation.Horizontal ? pointPosition.X : pointPosition.Y;
        }

        #endregion
    }
}
