/*
 * Holds one scan's display state and ties it to a scan configuration for a single group: data
 * display axes linked into a multi-axis zoom, cursors, two-dimensional cursors, and palette zoom,
 * pan and palette-selection properties. The protected methods depend on an order.
 * CreateScanConfiguration sets ScanConfiguration and the group identifiers. AddDataDisplayAxis,
 * RefreshPaletteZoomPanBindings and BindToConfiguration then read the group through TargetGroup,
 * and they throw if no configuration has been set. BindToConfiguration starts tracking the
 * selected group and raises ConfigurationBound. UnbindConfiguration drops the configuration and
 * that tracking, and Dispose releases every owned object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Overlays.Cursors;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Playback;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;
using ICursor = Minoza.Model.Layout.Cursors.ICursor;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Base for scans; the abstract ActivePaletteType decides which palette set, palette axis
    /// limits and palette zoom/pan the shared palette members use.
    /// </summary>
    internal abstract class Scan : IScan, IDisposable
    {
        #region Scan Members

        /// <summary>
        /// Raised as the last step of BindToConfiguration, after the group-selection tracking has
        /// been set up (when a selector and group exist).
        /// </summary>
        public event Action ConfigurationBound;

        #endregion

        #region Fields

        /// <summary>
        /// Built read-only with an initial value of false; only UpdateShowCurrentGroupIndicator
        /// changes it, through SetValue.
        /// </summary>
        private readonly ObservableValue<bool> _showCurrentGroupIndicator;
        /// <summary>
        /// The scan owns the items: ClearAndDisposeTwoDimensionalCursors disposes each disposable
        /// one before clearing the list.
        /// </summary>
        private readonly LocalObservableList<ITwoDimensionalCursor> _twoDimensionalCursors;
        /// <summary>
        /// Reads and writes go through _paletteZoomPan, so the value reflects the current group's
        /// palette zoom once bindings are refreshed.
        /// </summary>
        private readonly SimpleNumericProperty<double> _paletteZoom;
        /// <summary>
        /// Starts bound to _palettePanValue; RefreshPaletteZoomPanBindings replaces its bounded
        /// value with the group's pan factor.
        /// </summary>
        private readonly NumericProperty<double> _palettePan;
        private readonly BoundedValue<double> _palettePanValue;
        private readonly SimpleValueProperty<IPalette> _palette;
        private readonly IDisplayAxisFactory _displayAxisFactory;

        /// <summary>
        /// Null until RefreshPaletteZoomPanBindings runs; every replacement or teardown first
        /// detaches OnPaletteZoomFactorChanged from it.
        /// </summary>
        private IZoomPan _paletteZoomPan;

        #endregion

        #region Properties

        protected IScanConfiguration ScanConfiguration { get; private set; }

        protected IInternalGroup TargetGroup
        {
            get
            {
                // Null before CreateScanConfiguration and again after UnbindConfiguration, so
                // callers that dereference it need a bound configuration.
                return ScanConfiguration?.TargetGroup;
            }
        }

        private IChoiceProperty<IGroup> GroupSelector
        {
            get
            {
                return ScanConfiguration?.GroupSelector;
            }
        }

        public abstract PaletteType ActivePaletteType { get; }

        public IObservableValue<bool> ShowCurrentGroupIndicator
        {
            get
            {
                return _showCurrentGroupIndicator;
            }
        }

        public IObservableReadOnlyList<ITwoDimensionalCursor> TwoDimensionalCursors
        {
            get
            {
                return _twoDimensionalCursors;
            }
        }

        public uint GroupIndex { get; private set; }

        /// <summary>
        /// Used as the input group when UseCurrentGroup is false, and overwritten by
        /// AssignGroupProperties with the configured group's ID.
        /// </summary>
        public uint GroupId { get; set; }

        public INumericProperty<double> SoftGain
        {
            get
            {
                // Dereferences TargetGroup without a null check, so reading this before a
                // configuration exists throws NullReferenceException.
                return TargetGroup.AmplitudeSettings.SoftGain;
            }
        }

        public IValueProperty<IPalette> ActivePalette
        {
            get
            {
                return _palette;
            }
        }

        public INumericProperty<double> PaletteZoom
        {
            get
            {
                return _paletteZoom;
            }
        }

        public INumericProperty<double> PalettePan
        {
            get
            {
                return _palettePan;
            }
        }

        public DisplayAxisCollection DisplayAxes { get; }

        IDisplayAxisCollection IScan.DisplayAxes
        {
            get
            {
                return DisplayAxes;
            }
        }

        public MultiAxisZoom Zoom { get; }

        IMultiAxisZoom IScan.Zoom
        {
            get
            {
                return Zoom;
            }
        }

        public CursorCollection Cursors { get; }

        IObservableReadOnlyList<ICursor> IScan.Cursors
        {
            get
            {
                return Cursors;
            }
        }

        /// <summary>
        /// Chooses between the factory's current-group creation and creation for GroupId in
        /// CreateScanConfiguration.
        /// </summary>
        public bool UseCurrentGroup { get; set; }

        public bool IsMultiGroup { get; set; }
        #endregion

        #region Constructor

        protected Scan(IDisplayAxisFactory displayAxisFactory, IZoomCommand zoomCommand, IPlaybackCommandManager playbackCommandManager)
        {
            _displayAxisFactory = displayAxisFactory ?? throw new ArgumentNullException(nameof(displayAxisFactory));

            DisplayAxes = new DisplayAxisCollection();
            Zoom = new MultiAxisZoom(zoomCommand);
            Cursors = new CursorCollection(playbackCommandManager);

            _showCurrentGroupIndicator = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>().SetValue(false).SetReadOnly(true).BuildResult();

            _twoDimensionalCursors = new LocalObservableList<ITwoDimensionalCursor>(null);

            _paletteZoom = CreatePaletteZoomFactorProperty();

            _palettePanValue = new BoundedValueBuilder<double>(nameof(Scan)).SetValue(0).BuildResult();
            _palettePan = new NumericPropertyBuilder<double>(nameof(Scan)).SetSourceValue(_palettePanValue).BuildResult(nameof(PalettePan));

            // GetPalette is evaluated when the value is read, so reading it requires
            // ScanConfiguration to be set.
            _palette = new SimpleValueProperty<IPalette>(GetPalette, null, () => false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Detaches the palette zoom handler but keeps the _paletteZoomPan reference. Axes, cursors
        /// and palettes stay in place, and only the configuration and the group-selection trigger
        /// are dropped.
        /// </summary>
        public virtual void UnbindConfiguration()
        {
            if (_paletteZoomPan != null)
            {
                _paletteZoomPan.ZoomFactorChanged -= OnPaletteZoomFactorChanged;
            }

            ScanConfiguration = null;
            // Removes the group-selection trigger that BindToConfiguration added, so a later
            // BindToConfiguration does not leave two triggers.
            _disposables.Clear();
        }

        public virtual bool IsUsing(PaletteType paletteType)
        {
            return paletteType == ActivePaletteType;
        }

        /// <summary>
        /// Makes this scan's group the selected one. It does nothing without a configuration, and
        /// skips the assignment when that group is already selected.
        /// </summary>
        public void SelectScan()
        {
            if (GroupSelector == null || TargetGroup == null)
            {
                return;
            }

            if (Equals(GroupSelector.Value, TargetGroup))
            {
                return;
            }

            GroupSelector.Value = TargetGroup;
        }

        /// <summary>
        /// No-op by default; derived scans override it to reposition their cursors.
        /// </summary>
        public virtual void MoveAllCursorsAt(CursorUsage usage, Point pointPosition)
        {
        }
        #endregion

        #region Private Methods

        bool GetShowCurrentGroupIndicator()
        {
            // Compares IDs, not references: true only in multi-group mode while the selector's
            // current group has the same ID as the target group.
            return IsMultiGroup && GroupSelector.Value.ID == TargetGroup.ID;
        }

        /// <summary>
        /// The passed group is ignored; the indicator is recomputed from the selector's current
        /// value.
        /// </summary>
        void OnCurrentGroupChange(IGroup group)
        {
            UpdateShowCurrentGroupIndicator();
        }

        #endregion



        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup runs only when disposing is true; the finalizer path (false) returns
        /// immediately.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            // Detaching stops the group's zoom/pan, which outlives this scan, from calling back
            // into a disposed object.
            if (_paletteZoomPan != null)
            {
                _paletteZoomPan.ZoomFactorChanged -= OnPaletteZoomFactorChanged;
            }

            // Dispose managed resources
            ClearAndDisposeTwoDimensionalCursors();
            // The list is disposed only after its items were disposed and removed on the previous
            // line.
            _twoDimensionalCursors.Dispose();
            _showCurrentGroupIndicator.Dispose();
            _disposables.Dispose();
            _palettePan.Dispose();
            _palettePanValue.Dispose();
            DisplayAxes.Dispose();
            Zoom.Dispose();
            Cursors.Dispose();
        }

        private readonly DisposableComposite _disposables = new DisposableComposite();
        #endregion

        #region Protected Methods

        /// <summary>
        /// Allows at most two data axes per scan, each of a distinct type: with 0 or 1 axes a new
        /// type is accepted, and a third throws. Without an explicit zoomPan, the group's zoom/pan
        /// for the axis type is used. A scalingAxis selects the scalable factory method. Ruler
        /// colour defaults to the colour set for the axis type and correction type, treating an
        /// unset correction as TrueDepth.
        /// </summary>
        protected IInternalDisplayAxis AddDataDisplayAxis(AxisType axisType, INumericProperty<double> startBinding = null, INumericProperty<double> rangeBinding = null,
            IZoomPan zoomPan = null, Color? colorOverride = null, IAxis scalingAxis = null, Direction? direction = null)
        {
            if (DisplayAxes.InternalDataAxes.ContainsKey(axisType))
            {
                throw new InvalidOperationException($"Cannot add two data axes of type '{axisType}' in the same scan.");
            }


            if (DisplayAxes.InternalDataAxes.Count > 1)
            {
                throw new InvalidOperationException("Cannot create more than 2 data axes.");
            }

            // TargetGroup must be set here; a null configuration throws NullReferenceException.
            var actualZoomPan = zoomPan ?? TargetGroup.Zooms.GetZoomPan(axisType);

            var newAxis = scalingAxis == null
                              ? _displayAxisFactory.Create(axisType, TargetGroup.ID, actualZoomPan)
                              : _displayAxisFactory.CreateScalable(axisType, TargetGroup.ID, actualZoomPan, scalingAxis);

            // The axis is registered before bindings are applied and before Zoom links it, so a
            // failure later leaves it in the dictionary.
            DisplayAxes.InternalDataAxes.Add(axisType, newAxis);

            var correctionType = TargetGroup.UltrasoundCorrectionType?.Value ?? UltrasoundCorrectionType.TrueDepth;
            var rulerColours = colorOverride ?? ColorUtils.GetRulerColorSet(axisType, correctionType).Color;

            UpdateDataDisplayAxis(newAxis, startBinding, rangeBinding, color: rulerColours, direction: direction);

            // Linking by group ID puts the axis into the multi-axis zoom alongside the group's
            // other axes.
            Zoom.LinkAxis(TargetGroup.ID, newAxis);
            return newAxis;
        }

        /// <summary>
        /// Variant with an explicit orientation; the zoomPan is used exactly as passed, with no
        /// fallback to the group's zooms, and the colour and direction are always applied.
        /// </summary>
        protected IInternalDisplayAxis AddDataDisplayAxis(AxisType axisType, Orientation orientation, INumericProperty<double> startBinding, INumericProperty<double> rangeBinding,
                                                  IZoomPan zoomPan, Color color, Direction direction)
        {
            if (DisplayAxes.InternalDataAxes.ContainsKey(axisType))
            {
                throw new InvalidOperationException($"Cannot add two data axes of type '{axisType}' in the same scan.");
            }

            if (DisplayAxes.InternalDataAxes.Count > 1)
            {
                throw new InvalidOperationException("Cannot create more than 2 data axes.");
            }

            var newAxis = _displayAxisFactory.Create(axisType, TargetGroup.ID, zoomPan, orientation);

            DisplayAxes.InternalDataAxes.Add(axisType, newAxis);
            UpdateDataDisplayAxis(newAxis, startBinding, rangeBinding, color: color, direction: direction);

            Zoom.LinkAxis(TargetGroup.ID, newAxis);

            return newAxis;
        }

        /// <summary>
        /// Updates an axis that already exists, throwing if the type was never added; null
        /// arguments leave the matching setting unchanged.
        /// </summary>
        protected void UpdateDataDisplayAxis(AxisType axisType, INumericProperty<double> startBinding = null,
                                             INumericProperty<double> rangeBinding = null, double? startValue = null, double? rangeValue = null,
                                             Color? color = null, bool? showTicks = null, Direction? direction = null)
        {
            if (!DisplayAxes.InternalDataAxes.TryGetValue(axisType, out var axis))
            {
                throw new InvalidOperationException($"Cannot find axis of type '{axisType}' to update.");
            }

            UpdateDataDisplayAxis(axis, startBinding, rangeBinding, startValue, rangeValue, color, showTicks, direction);
        }

        /// <summary>
        /// Null is rejected so the list never holds null entries, which
        /// ClearAndDisposeTwoDimensionalCursors would otherwise skip silently.
        /// </summary>
        protected void AddTwoDimensionalCursor(ITwoDimensionalCursor twoDimensionalCursor)
        {
            if (twoDimensionalCursor == null)
            {
                throw new ArgumentNullException(nameof(twoDimensionalCursor));
            }

            _twoDimensionalCursors.Add(twoDimensionalCursor);
        }

        /// <summary>
        /// Only cursors implementing IDisposable are disposed; all of them are removed from the
        /// list afterwards.
        /// </summary>
        protected void ClearAndDisposeTwoDimensionalCursors()
        {
            foreach (var cursor in _twoDimensionalCursors)
            {
                (cursor as IDisposable)?.Dispose();
            }

            _twoDimensionalCursors.Clear();
        }
        
        /// <summary>
        /// When no palette zoom/pan is bound, the getter returns 1 and the setter does nothing. The
        /// property reports read-only only while a zoom/pan is bound and that zoom/pan is not
        /// zoomable.
        /// </summary>
        private SimpleNumericProperty<double> CreatePaletteZoomFactorProperty()
        {
            return new SimpleNumericProperty<double>(
                                                     () => _paletteZoomPan?.ZoomFactor ?? 1,
                                                     value =>
                                                     {
                                                         if (_paletteZoomPan == null)
                                                         {
                                                             return;
                                                         }

                                                         _paletteZoomPan.ZoomFactor = value;
                                                     },
                                                     () => 10000,
                                                     () => 10000,
                                                     () => _paletteZoomPan != null && !_paletteZoomPan.IsZoomable,
                                                     UnitType.None,
                                                     0,
                                                     10,
                                                     new[] { 1d, 10d });
        }

        /// <summary>
        /// With both bindings, BindAll is used; otherwise only the one given is bound. Ruler
        /// colour, ticks, start and range are then applied to each element that has a ruler. For
        /// example, startValue 5 sets Start on every ruler and leaves Range as it was.
        /// </summary>
        private static void UpdateDataDisplayAxis(IInternalDisplayAxis displayAxis, INumericProperty<double> startBinding = null,
                                                  INumericProperty<double> rangeBinding = null, double? startValue = null, double? rangeValue = null,
                                                  Color? color = null, bool? showTicks = null, Direction? direction = null)
        {
            if (startBinding != null && rangeBinding != null)
            {
                displayAxis.InternalReferenceAxis.BindAll(startBinding, rangeBinding);
            }
            else if (startBinding != null)
            {
                displayAxis.InternalReferenceAxis.BindStart(startBinding);
            }
            else if (rangeBinding != null)
            {
                displayAxis.InternalReferenceAxis.BindRange(rangeBinding);
            }

            if (direction != null)
            {
                displayAxis.Direction = direction.Value;
            }

            foreach (var element in displayAxis.Elements)
            {
                if (!element.HasRuler)
                {
                    continue;
                }

                var ruler = element.Ruler;

                if (color != null)
                {
                    ruler.Color.Value = color.Value;
                }

                if (showTicks != null)
                {
                    ruler.ShowTicks.Value = showTicks.Value;
                }

                if (startValue != null)
                {
                    ruler.Start.Value = startValue.Value;
                }

                if (rangeValue != null)
                {
                    ruler.Range.Value = rangeValue.Value;
                }
            }
        }

        /// <summary>
        /// Missing types are ignored. Otherwise the axis is disposed and unlinked from Zoom, the
        /// cursors on its reference axis are disposed and removed, and only then is its entry
        /// removed.
        /// </summary>
        protected void UnLinkAndRemoveAxisThenRemoveCursors(AxisType type)
        {
            var dataAxesDictionary = DisplayAxes.InternalDataAxes;
            if (!dataAxesDictionary.TryGetValue(type, out var displayAxis))
            {
                return;
            }

            displayAxis.Dispose();
            Zoom.UnlinkAxis(displayAxis);
            RemoveCursors(displayAxis);
            dataAxesDictionary.Remove(type);
        }

        private void RemoveCursors(IInternalDisplayAxis axis)
        {
            // The matching cursors are copied first, so Cursors.Remove inside the loop does not
            // alter the sequence being enumerated.
            var filteredCursors = new List<IInternalCursor>(Cursors.Where<IInternalCursor>(c => c.ReferenceAxis == axis.InternalReferenceAxis));
            foreach (var cursor in filteredCursors)
            {
                cursor.Dispose();
                Cursors.Remove(cursor);
            }
        }

        /// <summary>
        /// Maps the active palette type to the configuration's palette set, with RF using the TOFD
        /// palettes. Any other type throws NotSupportedException, and a missing configuration
        /// throws NullReferenceException.
        /// </summary>
        protected virtual IPalette GetPalette()
        {
            switch (ActivePaletteType)
            {
                case PaletteType.Amplitude:
                    return ScanConfiguration.Palettes.AmplitudePalettes;
                case PaletteType.CouplingCheck:
                    return ScanConfiguration.Palettes.CouplingCheckPalettes;
                case PaletteType.Position:
                    return ScanConfiguration.Palettes.PositionPalettes;
                case PaletteType.RF:
                    return ScanConfiguration.Palettes.TofdPalettes;
                case PaletteType.TFMAim:
                    return ScanConfiguration.Palettes.TfmAimPalettes;
                case PaletteType.TFMAmplitude:
                    return ScanConfiguration.Palettes.TFMAmplitudePalettes;
                case PaletteType.TfmPhaseCoherence:
                    return ScanConfiguration.Palettes.TfmPhaseCoherencePalettes;
                case PaletteType.TfmPciWhiteNoiseFiltering:
                    return ScanConfiguration.Palettes.TfmPciWhiteNoiseFilteringPalettes;
                default:
                    throw new NotSupportedException(string.Format("Invalid or unsupported PaletteType '{0}'", ActivePaletteType));
            }
        }

        /// <summary>
        /// Rebinds the palette members to the target group's zoom/pan for the active palette type.
        /// The old handler is detached first, so calling this again never leaves a double
        /// subscription. Zoom value and read-only state are re-notified because the source object
        /// changed.
        /// </summary>
        protected void RefreshPaletteZoomPanBindings()
        {
            if (_paletteZoomPan != null)
            {
                _paletteZoomPan.ZoomFactorChanged -= OnPaletteZoomFactorChanged;
            }

            _paletteZoomPan = TargetGroup.Zooms.GetZoomPan(ActivePaletteType);
            _paletteZoomPan.ZoomFactorChanged += OnPaletteZoomFactorChanged;
            _paletteZoom.NotifyValuePropertyChanged();
            _paletteZoom.NotifyIsReadonlyPropertyChanged();

            // From here the pan property reads and writes the group's pan factor instead of the
            // local _palettePanValue.
            _palettePan.BoundedValue = TargetGroup.Zooms.GetZoomPan(ActivePaletteType).PanFactor;
            _palette.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// With UseCurrentGroup the factory picks the group and its out groupId is discarded. In
        /// either branch GroupId and GroupIndex are then taken from the configuration's target
        /// group.
        /// </summary>
        protected virtual T CreateScanConfiguration<T>(IScanConfigurationFactory scanConfigurationFactory) where T : IScanConfiguration
        {
            T result;

            if (UseCurrentGroup)
            {
                result = scanConfigurationFactory.CreateForCurrentGroup<T>(out var groupId);
            }
            else
            {
                result = scanConfigurationFactory.Create<T>(GroupId);
            }
            
            // Must be assigned before AssignGroupProperties, which reads the group through
            // TargetGroup.
            ScanConfiguration = result;

            AssignGroupProperties();
            return result;
        }

        /// <summary>
        /// Group tracking is set up only when both selector and target group exist, and the trigger
        /// goes into _disposables so UnbindConfiguration and Dispose remove it. ConfigurationBound
        /// is raised in either case.
        /// </summary>
        protected virtual void BindToConfiguration()
        {
            if (GroupSelector != null && TargetGroup != null)
            {
                UpdateShowCurrentGroupIndicator();
                _disposables.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(GroupSelector, OnCurrentGroupChange));
            }

            ConfigurationBound?.Invoke();
        }

        void AssignGroupProperties()
        {
            // Throws NullReferenceException when the configuration has no target group.
            GroupIndex = TargetGroup.BusinessGroup.GroupIdentifier.ProgrammingIndex;
            GroupId = TargetGroup.ID;
        }

        protected void UpdateAmplitudePaletteAxisLimits(DisplayAxisCollection displayAxes)
        {
            if (TargetGroup == null || !displayAxes.InternalPaletteAxes.TryGetValue(PaletteType.Amplitude, out var axis))
            {
                return;
            }

            // Unrectified signals span both signs. With NoRectification, min is -100 and the range
            // is 200, covering -100 to 100. Otherwise, start 0 and range 100 cover 0 to 100.
            var valueRangeMin = TargetGroup.AmplitudeSettings.RectificationType.Value == RectificationType.NoRectification ? -100 : 0;
            var valueRangeMax = 100 - valueRangeMin;
            axis.ReferenceAxis.Start.Value = valueRangeMin;
            axis.ReferenceAxis.Range.Value = valueRangeMax;
        }

        protected void UpdatePositionPaletteAxisLimits(DisplayAxisCollection displayAxes)
        {
            if (TargetGroup == null || !displayAxes.InternalPaletteAxes.TryGetValue(PaletteType.Position, out var axis))
            {
                return;
            }

            // The limits are left untouched when the thickness unit differs from the axis range
            // unit, since the values would not be comparable.
            if (TargetGroup.ThicknessSettings.ThicknessMaximum.Unit != axis.ReferenceAxis.Range.Unit)
            {
                return;
            }

            var minValue = TargetGroup.ThicknessSettings.ThicknessMinimum.Value;
            var maxValue = TargetGroup.ThicknessSettings.ThicknessMaximum.Value;
            axis.ReferenceAxis.Start.Value = minValue;
            // Range is the span, not the end: minimum 2 and maximum 10 give Start 2 and Range 8.
            axis.ReferenceAxis.Range.Value = maxValue - minValue;
        }
        #endregion

        #region General Events


        /// <summary>
        /// Relays zoom changes made elsewhere to listeners of PaletteZoom.
        /// </summary>
        void OnPaletteZoomFactorChanged()
        {
            _paletteZoom.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Called when binding and on each group-selection change; it needs GroupSelector.Value and
        /// TargetGroup to be non-null.
        /// </summary>
        void UpdateShowCurrentGroupIndicator()
        {
            _showCurrentGroupIndicator.SetValue(GetShowCurrentGroupIndicator());
        }

        #endregion
    }
}
