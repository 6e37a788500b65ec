/*
 * Holds the display options of a measurement setup: visibility flags, A-scan appearance and grid
 * options, echo count, default scan zoom and the setup file name. Layout and percentage options
 * are delegated to a GroupsDependentDisplaySettings instance that this object creates and can
 * replace. Most options are property objects built from getter and setter lambdas over either
 * captured locals or private fields. ApplySetup copies a ModelSetup into these properties and
 * ExtractSetup writes them back; each finishes by delegating to the group-dependent settings. A
 * setup-changed flag is raised by appearance changes, A-scan grid cell count changes and
 * RaiseSetupChangedEvent. The default zoom is recomputed at construction, in ApplySetup and
 * whenever the scan start or end changes.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display.Colors;
using Minoza.Model.File;
using Minoza.Model.Layout;
using Minoza.Model.Setup;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Minoza.Model.Display
{
    using Probe;
    using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

    /// <summary>
    /// Serves several display interfaces from one instance, so internal, debug and public consumers
    /// all see the same property objects and the same setup-changed flag.
    /// </summary>
    public class DisplaySettings : IInternalDisplaySettings, IDisplaySettings, IDebugDisplaySettings, ISetupChangedEventRaiser, IDisposable
    {
        /// <summary>
        /// Upper value for the default zoom: scan ranges of at least this size get exactly this
        /// zoom, and shorter ranges get half their length.
        /// </summary>
        private const double DefaultZoom = 400;
        /// <summary>
        /// Starts at 400 but is recomputed by UpdateDefaultZoom before the constructor returns.
        /// </summary>
        private double _scanDefaultZoom = DefaultZoom;

        private readonly FileName _displayFileName;
        private readonly IBusinessCore _businessCore;
        private readonly SimpleNumericProperty<int> _ascanGridUltrasoundCellQuantity;
        private readonly SimpleChoiceProperty<AscanGridColorType> _aScanGridColor;
        private readonly SimpleNumericProperty<int> _ascanGridAmplitudeCellQuantity;
        private readonly SimpleValueProperty<bool> _isCScanReversed;
        private readonly SimpleValueProperty<bool> _showCursorValues;
        private readonly SimpleValueProperty<bool> _showAscanGrid;
        private readonly SimpleValueProperty<bool> _showCursor;
        private readonly SimpleValueProperty<bool> _showGates;
        private readonly SimpleValueProperty<bool> _showSpecimen;
        private readonly SimpleValueProperty<bool> _showNearField;
        private readonly SimpleValueProperty<IProbeData> _probePreview;
        private readonly SimpleValueProperty<bool> _isSetupChangedProperty;
        /// <summary>
        /// Not readonly because UpdateGroupsDependentSettings swaps in a new instance. The
        /// forwarding properties read the current instance on each access, so a property object
        /// fetched earlier still belongs to the old instance.
        /// </summary>
        private GroupsDependentDisplaySettings _groupsDependentDisplaySettings;
        private bool _showAnnotations = true;
        private IProbeData _probePreviewValue;
        /// <summary>
        /// Backing value of the amplitude grid cell count, used until a setup is applied; its
        /// setter keeps it within 1 to 20.
        /// </summary>
        private int _ascanGridAmplitudeCellQuantityValue = 5;
        private int _ascanGridUltrasoundCellQuantityValue = 10;
        /// <summary>
        /// Shared between SetIsSetupChange and the IsSetupChanged property closures, so both views
        /// always read the same flag.
        /// </summary>
        private bool _isSetupChanged;
        /// <summary>
        /// Starts at the enum's default value until a setup or a user choice sets it.
        /// </summary>
        private AscanGridColorType _ascanGridColorValue;

        public event Action ShowAnnotationsChanged;

        public string UnnamedFileName => _displayFileName.DefaultFileName;

        public double ScanDefaultZoomMinimum => 1.0;
        public double ScanDefaultZoomMaximum => 10000.0;
        public double ScanDefaultZoom
        {
            get => _scanDefaultZoom;
            // Clamps every assignment to the range 1 to 10000, so 0.5 is stored as 1 and 20000 as
            // 10000.
            set => _scanDefaultZoom = Clipping.Clip(value, ScanDefaultZoomMinimum, ScanDefaultZoomMaximum);
        }

        public IValueProperty<IProbeData> ProbePreview => _probePreview;

        internal LayoutSettings LayoutSettings => _groupsDependentDisplaySettings.LayoutSettings;

        public IValueProperty<bool> ShowGates => _showGates;

        public IValueProperty<bool> ShowCursor => _showCursor;

        public IValueProperty<bool> ShowCursorValues => _showCursorValues;

        public IValueProperty<bool> ShowSpecimen => _showSpecimen;

        public IValueProperty<bool> ShowNearField => _showNearField;

        /// <summary>
        /// A plain property with its own event rather than a property object; it is not read or
        /// written by ApplySetup or ExtractSetup.
        /// </summary>
        public bool ShowAnnotations
        {
            get => _showAnnotations;
            set
            {
                // Raises ShowAnnotationsChanged only on a real change, so assigning the current
                // value notifies nobody.
                if (_showAnnotations == value)
                    return;
                _showAnnotations = value;
                ShowAnnotationsChanged?.Invoke();
            }
        }

        public IChoiceProperty<LayoutType> LayoutId => _groupsDependentDisplaySettings.LayoutId;

        public ILayoutSelector Layout => _groupsDependentDisplaySettings.Layout;

        public IChoiceProperty<LayoutGroupMode> LayoutGroupMode => _groupsDependentDisplaySettings.LayoutGroupMode;

        public IChoiceProperty<LayoutScreenMode> LayoutScreenMode => _groupsDependentDisplaySettings.LayoutScreenMode;

        public IValueProperty<bool> ZoomingMode { get; }

        public IValueProperty<bool> IsDebugMode { get; }

        public IValueProperty<bool> ShowIndicationTable { get; }

        public INumericProperty<double> PercentageMode => _groupsDependentDisplaySettings.PercentageMode;

        public IValueProperty<bool> ShowWeld => _groupsDependentDisplaySettings.ShowWeld;

        public IValueProperty<bool> ShowLegs => _groupsDependentDisplaySettings.ShowLegs;

        public IValueProperty<bool> ShowMultipleLegs => _groupsDependentDisplaySettings.ShowMultipleLegs;

        public IValueProperty<bool> ShowCenterLine => _groupsDependentDisplaySettings.ShowCenterLine;

        public IChoiceProperty<SignalAppearanceType> AscanAppearance { get; }

        public IValueProperty<bool> ShowAscanReadings { get; }

        public IValueProperty<bool> ShowEnvelope { get; }

        public IValueProperty<bool> ShowReferenceAmplitude { get; }
        public IValueProperty<bool> ShowAscanGrid => _showAscanGrid;
        public INumericProperty<int> AscanGridUltrasoundCellQuantity => _ascanGridUltrasoundCellQuantity;
        public INumericProperty<int> AscanGridAmplitudeCellQuantity => _ascanGridAmplitudeCellQuantity;
        public IChoiceProperty<AscanGridColorType> AscanGridColor => _aScanGridColor;
        public IValueProperty<bool> IsCScanReversed => _isCScanReversed;

        public IValueProperty<bool> IsSetupChanged => _isSetupChangedProperty;

        public IValueProperty<string> FileName => _displayFileName.DisplayFileName;

        public INumericProperty<int> EchoQuantity { get; }

        public IApplicationDisplaySettings ApplicationDisplaySettings { get; }

        public DateTime SaveDateTime { get; set; }

        public IInternalFileName DisplayFileName => _displayFileName;

        public IChoiceProperty<UnitSystem> UnitSystem => Units.Instance.CurrentUnitSystem;

        public UnitType DistanceUnit => Units.Instance.DistanceUnitType.Value;

        public bool IsProbeDetectionAvailable { get; }

        /// <summary>
        /// Reports whether the first context group of the first device uses full matrix capture. A
        /// null group gives false, while an empty device or group list is not handled here.
        /// </summary>
        public bool IsFmc
        {
            get
            {
                IContextGroup activeGroup = _businessCore.Devices.Items[0].ContextGroups[0];
                if (activeGroup == null)
                {
                    return false;
                }
                return activeGroup.GroupTechnology == UltrasoundTechnology.Technology.FullMatrixCaptureUltrasound;
            }
        }

        /// <summary>
        /// The order of steps matters: _businessCore must be set before the group-dependent
        /// settings are created because they receive it, and the setup-changed property is created
        /// late, which resets the flag to isTemporarySetup.
        /// </summary>
        internal DisplaySettings(
            INotificationLock notificationLock,
            IBusinessCore businessCore,
            PercentageMode percentageMode,
            IInternalGroups groupCollection,
            IApplicationDisplaySettings applicationDisplaySettings,
            string setupFilePath,
            bool isDefaultSetup,
            IInternalLayoutSelector layoutSelector,
            bool isTemporarySetup,
            string defaultFileName,
            ISpecimen specimen,
            bool isScanPlanApp)
        {
            // specimen is passed on without a check here.
            if (notificationLock == null)
                throw new ArgumentNullException(nameof(notificationLock));
            businessCore.ThrowIfNull(nameof(businessCore));
            if (percentageMode == null)
                throw new ArgumentNullException(nameof(percentageMode));
            if (groupCollection == null)
                throw new ArgumentNullException(nameof(groupCollection));
            if (applicationDisplaySettings == null)
                throw new ArgumentNullException(nameof(applicationDisplaySettings));
            layoutSelector.ThrowIfNull(nameof(layoutSelector));

            _businessCore = businessCore;

            _groupsDependentDisplaySettings = CreateGroupsDependentSettings(percentageMode, groupCollection,
                layoutSelector, specimen);

            var valueBuilderPool = ValueBuilderPool.Instance;
            var propertyBuilderPool = PropertyBuilderPool.Instance;
            // Writes to the process-wide Units singleton, so each construction switches the whole
            // application to metric until ApplySetup or the user changes it.
            Units.Instance.CurrentUnitSystem.Value = Display.UnitSystem.Metric;
            _displayFileName = new FileName(defaultFileName, isDefaultSetup, setupFilePath);
            ApplicationDisplaySettings = applicationDisplaySettings;
            // Theme starts as Indoor; ApplySetup later overwrites it from the setup's
            // GeneralDisplay theme.
            ApplicationDisplaySettings.Theme.Value = ThemeType.Indoor;
            IsProbeDetectionAvailable = !isScanPlanApp;

            _showGates = InitializeShowGates();
            _showCursor = InitializeShowCursor(false);
            _showCursorValues = InitializeShowCursorValues(false);
            _showSpecimen = InitializeShowSpecimen();
            _showNearField = InitializeShowNearField(specimen);
            ZoomingMode = InitializeZoomingMode();
            IsDebugMode = InitializeIsDebugMode();
            ShowIndicationTable = InitializeShowIndicationTable(false);
            // Backed by _probePreviewValue through GetProbePreview and SetProbePreview; setting it
            // does not mark the setup as changed.
            _probePreview = new SimpleValueProperty<IProbeData>(GetProbePreview, SetProbePreview, () => false);
            // Offers every declared SignalAppearanceType as an available choice.
            var availableAppearances = new LocalObservableList<SignalAppearanceType>(
                ((SignalAppearanceType[]) Enum.GetValues(typeof(SignalAppearanceType))).Cast<SignalAppearanceType>(), null);

            // This local, captured by the getter and setter lambdas below, is the only storage of
            // the A-scan appearance.
            SignalAppearanceType initialAppearance = SignalAppearanceType.Fill;
            var appearanceChoiceValue = valueBuilderPool.GetChoiceValueBuilderInstance<SignalAppearanceType>()
                .SetAvailableItemsExternal(availableAppearances)
                .SetValue(() => { return initialAppearance; }, value =>
                {
                    value.ThrowIfNull("Appearance has to be non null");
                    initialAppearance = value;

                    // Every write through this setter marks the setup as changed, including writes
                    // made by ApplySetup, until the flag is reset at 237.
                    SetIsSetupChange(true);
                })
                .BuildResult();

            AscanAppearance = propertyBuilderPool.GetChoicePropertyBuilderInstance<SignalAppearanceType>()
                .SetSourceValue(appearanceChoiceValue)
                .BuildResult();
            // A-scan readings, envelope, reference amplitude and grid start hidden, while C-scan
            // reversal starts enabled.
            ShowAscanReadings = InitializeShowAscanReadings(false);
            ShowEnvelope = InitializeShowEnvelope(false);
            ShowReferenceAmplitude = InitializeShowReferenceAmplitude(false);
            _showAscanGrid = InitializeShowAscanGrid(false);
            _ascanGridUltrasoundCellQuantity = InitializeAscanGridUltrasoundCellQuantity();
            _ascanGridAmplitudeCellQuantity = InitializeAscanGridAmplitudeCellQuantity();
            _aScanGridColor = InitializeAscanGridColor();
            _isCScanReversed = InitializeIsCScanReversed(true);

            // Must come after every initializer that can call SetIsSetupChange: it resets the flag
            // to isTemporarySetup, so construction alone never leaves a non-temporary setup marked
            // as changed.
            _isSetupChangedProperty = InitializeIsSetupChanged(isTemporarySetup);
            // Subscribed after all properties exist, because the handlers touch ShowAscanReadings
            // and the setup-changed flag.
            ShowCursor.PropertyChanged += OnShowCursorPropertyChanged;
            AscanGridUltrasoundCellQuantity.PropertyChanged += OnAscanGridCellQuantityPropertyChanged;
            AscanGridAmplitudeCellQuantity.PropertyChanged += OnAscanGridCellQuantityPropertyChanged;

            // Echo count starts at 1 and is bounded to 1 through 10; it is not read or written by
            // ApplySetup or ExtractSetup.
            var echoQuantityValue = valueBuilderPool.GetBoundedValueBuilderInstance<int>(
                    DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(1)
                .SetFullBoundary(1, 10).BuildResult("EchoQuantity_Value");

            EchoQuantity =
                propertyBuilderPool.GetNumericPropertyBuilderInstance<int>(
                        DiagnosticSingleton.HandlePropertyLogging)
                    .SetSourceValue(echoQuantityValue)
                    .AddUnitParameters(UnitType.None, new[] {1}, 1, 0)
                    .BuildResult("EchoQuantity_Property");

            SaveDateTime = DateTime.Now;

            // Derives the initial default zoom from the current scan start and end.
            UpdateDefaultZoom();

            // These handlers keep the default zoom in step with the scan axis; Dispose removes
            // them.
            _businessCore.DataArea.ScanStart.ValueChanged += OnScanAxisChanged;
            _businessCore.DataArea.ScanEnd.ValueChanged += OnScanAxisChanged;
        }

        /// <summary>
        /// Disposes the current group-dependent settings and unhooks the scan axis handlers; the
        /// ShowCursor and grid-count handlers stay attached to this object's own properties.
        /// </summary>
        public void Dispose()
        {
            _groupsDependentDisplaySettings.Dispose();
            _businessCore.DataArea.ScanStart.ValueChanged -= OnScanAxisChanged;
            _businessCore.DataArea.ScanEnd.ValueChanged -= OnScanAxisChanged;
        }

        /// <summary>
        /// Passes this instance as the last argument, so the group-dependent settings can reach
        /// back into these display settings.
        /// </summary>
        private GroupsDependentDisplaySettings CreateGroupsDependentSettings(
            PercentageMode percentageMode,
            IInternalGroups groupCollection,
            IInternalLayoutSelector layoutSelector,
            ISpecimen specimen)
        {
            return new GroupsDependentDisplaySettings(_businessCore, percentageMode, groupCollection, layoutSelector, specimen, this);
        }

        /// <summary>
        /// Values are clamped to 1 through 20, so 0 is stored as 1 and 25 as 20. The lambdas after
        /// the setter report 1 and 20 as the bounds.
        /// </summary>
        private SimpleNumericProperty<int> InitializeAscanGridUltrasoundCellQuantity()
        {
            return new SimpleNumericProperty<int>(() => _ascanGridUltrasoundCellQuantityValue,
                value => { _ascanGridUltrasoundCellQuantityValue = Clipping.Clip(value, 1, 20); }, () => 1,  () => 20, () => false, new UnitParameters<int>());
        }

        private SimpleNumericProperty<int> InitializeAscanGridAmplitudeCellQuantity()
        {
            return new SimpleNumericProperty<int>(() => _ascanGridAmplitudeCellQuantityValue,
                value => { _ascanGridAmplitudeCellQuantityValue = Clipping.Clip(value, 1, 20); }, () => 1,  () => 20, () => false, new UnitParameters<int>());
        }

        /// <summary>
        /// Offers five grid colors as choices; the setter stores any value it gets without checking
        /// it against this list.
        /// </summary>
        private SimpleChoiceProperty<AscanGridColorType> InitializeAscanGridColor()
        {
            var availableColors = new List<AscanGridColorType>
            {
                AscanGridColorType.Black,
                AscanGridColorType.Yellow,
                AscanGridColorType.Red,
                AscanGridColorType.Green,
                AscanGridColorType.Blue
            };

            return new SimpleChoiceProperty<AscanGridColorType>(() => _ascanGridColorValue, value =>
                 { _ascanGridColorValue = value; }, availableColors, () => false);
        }

        /// <summary>
        /// Gates start visible; ResetToDefaultSetup sets them visible again.
        /// </summary>
        private static SimpleValueProperty<bool> InitializeShowGates()
        {
            bool showGate = true;

            return new SimpleValueProperty<bool>(() => showGate,
                value => { showGate = value; }, () => false);
        }

        private static SimpleValueProperty<bool> InitializeShowCursor(bool initialValue)
        {
            bool showCursor = initialValue;

            return new SimpleValueProperty<bool>(() => showCursor,
                value => { showCursor = value; }, () => false);
        }

        private static SimpleValueProperty<bool> InitializeShowCursorValues(bool initialValue)
        {
            bool showCursorValues = initialValue;

            return new SimpleValueProperty<bool>(() => showCursorValues,
                value => { showCursorValues = value; }, () => false);
        }

        private static SimpleValueProperty<bool> InitializeShowSpecimen()
        {
            bool showSpecimen = true;

            return new SimpleValueProperty<bool>(() => showSpecimen,
                value => { showSpecimen = value; }, () => false);
        }

        /// <summary>
        /// The stored flag only counts for plates, or for pipes and curved plates scanned
        /// circumferentially. For example, a pipe with another scan orientation makes
        /// DisableNearFilled true, so the getter returns false whatever was stored.
        /// </summary>
        private static SimpleValueProperty<bool> InitializeShowNearField(ISpecimen specimen)
        {
            bool showNearField = false;

            bool DisableNearFilled()
            {
                return !(specimen.PartType.Value == PartType.Plate
                        || ((specimen.PartType.Value == PartType.Pipe || specimen.PartType.Value == PartType.CurvedPlate)
                            && specimen.Pipe.ScanOrientation.Value == ScanOrientation.Circumferential));
            }

            // Unlike the other flags, the third argument is the live DisableNearFilled check, so
            // it follows the specimen's current part type and orientation.
            return new SimpleValueProperty<bool>(() => !DisableNearFilled() && showNearField,
                value => { showNearField = value; }, DisableNearFilled);
        }

        /// <summary>
        /// Zooming mode and debug mode start off and are kept only in captured locals, outside
        /// ApplySetup and ExtractSetup.
        /// </summary>
        private static SimpleValueProperty<bool> InitializeZoomingMode()
        {
            bool zoomingMode = false;

            return new SimpleValueProperty<bool>(() => zoomingMode,
                value => { zoomingMode = value; }, () => false);
        }

        private static SimpleValueProperty<bool> InitializeIsDebugMode()
        {
            bool isDebugMode = false;

            return new SimpleValueProperty<bool>(() => isDebugMode,
                value => { isDebugMode = value; }, () => false);
        }

        private static SimpleValueProperty<bool> InitializeShowIndicationTable(bool initialValue)
        {
            bool showIndicationTable = initialValue;

            return new SimpleValueProperty<bool>(() => showIndicationTable,
                value => { showIndicationTable = value; }, () => false);
        }
        private static SimpleValueProperty<bool> InitializeShowAscanReadings(bool initialValue)
        {
            bool showAscanReadings = initialValue;

            return new SimpleValueProperty<bool>(() => showAscanReadings,
                value => { showAscanReadings = value; }, () => false);
        }

        private static SimpleValueProperty<bool> InitializeShowEnvelope(bool initialValue)
        {
            bool showEnvelope = initialValue;

            return new SimpleValueProperty<bool>(() => showEnvelope,
                value => { showEnvelope = value; }, () => false);
        }

        private static SimpleValueProperty<bool> InitializeShowReferenceAmplitude(bool initialValue)
        {
            bool showReferenceAmplitude = initialValue;

            return new SimpleValueProperty<bool>(() => showReferenceAmplitude,
                value => { showReferenceAmplitude = value; }, () => false);
        }

        private static SimpleValueProperty<bool> InitializeShowAscanGrid(bool initialValue)
        {
            bool showAscanGrid = initialValue;

            return new SimpleValueProperty<bool>(() => showAscanGrid,
                value => { showAscanGrid = value; }, () => false);
        }

        private static SimpleValueProperty<bool> InitializeIsCScanReversed(bool initialValue)
        {
            bool isCScanReversed = initialValue;

            return new SimpleValueProperty<bool>(() => isCScanReversed,
                value => { isCScanReversed = value; }, () => false);
        }

        /// <summary>
        /// Writes the shared _isSetupChanged field rather than a captured local. Its third argument
        /// is true, unlike the other flags, and its setter changes the field without raising a
        /// notification.
        /// </summary>
        private SimpleValueProperty<bool> InitializeIsSetupChanged(bool initialValue)
        {
            _isSetupChanged = initialValue;

            return new SimpleValueProperty<bool>(() => _isSetupChanged,
                value => { _isSetupChanged = value; }, () => true);
        }

        /// <summary>
        /// Fires on a change to either the scan start or the scan end.
        /// </summary>
        private void OnScanAxisChanged(object sender, EventArgs e)
        {
            UpdateDefaultZoom();
        }

        /// <summary>
        /// Worked example: a scan range of 300 is below 400, so the zoom becomes 150. A range of
        /// 1000 gives 400. A range of 1 gives 0.5, which the setter raises to 1, and a negative
        /// range is likewise clamped to 1.
        /// </summary>
        private void UpdateDefaultZoom()
        {
            double scanRange = _businessCore.DataArea.ScanEnd.Value - _businessCore.DataArea.ScanStart.Value;
            if (scanRange < DefaultZoom)
            {
                ScanDefaultZoom = scanRange / 2;
            }
            else
            {
                ScanDefaultZoom = DefaultZoom;
            }
        }

        internal void AttachToBusiness()
        {
            _groupsDependentDisplaySettings.AttachToBusiness();
        }

        internal void DetachFromBusiness()
        {
            _groupsDependentDisplaySettings.DetachFromBusiness();
        }

        /// <summary>
        /// Does nothing when the flag already has the requested value, so listeners are notified
        /// only on a real transition. The null-conditional call lets it run during construction
        /// before the property exists.
        /// </summary>
        public void SetIsSetupChange(bool setupChanged)
        {
            if (_isSetupChanged == setupChanged)
            {
                return;
            }

            _isSetupChanged = setupChanged;
            _isSetupChangedProperty?.NotifyValuePropertyChanged();
        }
	    
        /// <summary>
        /// Reacts only to Value changes of either grid cell count and marks the setup as changed.
        /// </summary>
        private void OnAscanGridCellQuantityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
            {
                return;
            }

            SetIsSetupChange(true);
        }

        /// <summary>
        /// If ShowCursor raises a Value change to false, its handler clears ShowAscanReadings. That
        /// value is then overwritten from the setup a few lines later, so the setup's own readings
        /// flag wins.
        /// </summary>
        internal void ApplySetup(ModelSetup setup)
        {
            ShowCursorValues.Value = setup.Cursors.ShowCursorValues;
            ShowCursor.Value = setup.Cursors.ShowCursor;

            // Layout settings are applied early, before the A-scan values, while the rest of the
            // group-dependent state is applied last.
            LayoutSettings.ApplySetup(setup);

            ShowIndicationTable.Value = setup.GeneralDisplay.ShowIndicationTable;
            IsCScanReversed.Value = setup.GeneralDisplay.IsCScanReversed;
            ApplicationDisplaySettings.Theme.Value = SetupEnumsConverter.Convert(setup.GeneralDisplay.Theme);

            // Appearance and grid-count assignments pass through setters or handlers that can mark
            // the setup as changed while it is being loaded.
            AscanAppearance.Value = SetupEnumsConverter.Convert(setup.Ascan.Appearance);
            ShowAscanReadings.Value = setup.Ascan.ShowReadings;
            ShowEnvelope.Value = setup.Ascan.ShowEnvelope;
            ShowReferenceAmplitude.Value = setup.Ascan.ShowReferenceAmplitude;
            ShowAscanGrid.Value = setup.Ascan.ShowGrid;
            // The grid counts pass through the 1-to-20 clamp, so an out-of-range value in the
            // setup is stored clamped.
            AscanGridUltrasoundCellQuantity.Value = setup.Ascan.UltrasoundCellQuantity;
            AscanGridAmplitudeCellQuantity.Value = setup.Ascan.AmplitudeCellQuantity;
            AscanGridColor.Value = SetupEnumsConverter.Convert(setup.Ascan.GridColor);

            SaveDateTime = setup.GeneralDisplay.SaveDateTime;

            // Recomputed here because the scan axis may have changed while the setup was being
            // applied.
            UpdateDefaultZoom();

            _groupsDependentDisplaySettings.ApplySetup(setup);
        }

        /// <summary>
        /// Evaluates IsFmc at call time, so the result depends on the technology of the active
        /// group at that moment.
        /// </summary>
        internal void ApplyPercentageModeSetup(ModelSetup setup)
        {
            _groupsDependentDisplaySettings.ApplyPercentageModeSetup(setup, IsFmc);
        }

        /// <summary>
        /// Writes the current property values into the setup, then lets the group-dependent
        /// settings add their part.
        /// </summary>
        internal void ExtractSetup(ModelSetup setup)
        {
            setup.Cursors.ShowCursor = ShowCursor.Value;
            setup.Cursors.ShowCursorValues = ShowCursorValues.Value;

            // Layout id, group mode and screen mode are read through the current group-dependent
            // settings and converted to setup enums.
            setup.GeneralDisplay.CurrentLayout = SetupEnumsConverter.Convert(LayoutId.Value);
            setup.GeneralDisplay.LayoutGroupMode = SetupEnumsConverter.Convert(LayoutGroupMode.Value);
            setup.GeneralDisplay.LayoutScreenMode = SetupEnumsConverter.Convert(LayoutScreenMode.Value);
            setup.GeneralDisplay.ShowIndicationTable = ShowIndicationTable.Value;
            setup.GeneralDisplay.Theme = SetupEnumsConverter.Convert(ApplicationDisplaySettings.Theme.Value);
            setup.GeneralDisplay.IsCScanReversed = IsCScanReversed.Value;

            setup.Ascan.Appearance = SetupEnumsConverter.Convert(AscanAppearance.Value);
            setup.Ascan.ShowReadings = ShowAscanReadings.Value;
            setup.Ascan.ShowEnvelope = ShowEnvelope.Value;
            setup.Ascan.ShowReferenceAmplitude = ShowReferenceAmplitude.Value;
            setup.Ascan.ShowGrid = ShowAscanGrid.Value;
            setup.Ascan.UltrasoundCellQuantity = AscanGridUltrasoundCellQuantity.Value;
            setup.Ascan.AmplitudeCellQuantity = AscanGridAmplitudeCellQuantity.Value;
            setup.Ascan.GridColor = SetupEnumsConverter.Convert(AscanGridColor.Value);

            // Header and notes are always written as empty strings.
            setup.GeneralDisplay.Header = string.Empty;
            setup.GeneralDisplay.Notes = string.Empty;

            // Stamps the extraction time rather than copying the SaveDateTime property; ApplySetup
            // later copies this stamp back into SaveDateTime.
            setup.GeneralDisplay.SaveDateTime = DateTime.Now;

            _groupsDependentDisplaySettings.ExtractSetup(setup);
        }

        /// <summary>
        /// Only makes gates visible and resets and displays the setup file name; no other option is
        /// restored.
        /// </summary>
        public void ResetToDefaultSetup()
        {
            ShowGates.Value = true;
            _displayFileName.ResetSetupFileName();
            _displayFileName.DisplaySetupName();
        }

        public void SetPercentageModeWithoutChangingBusiness(double value)
        {
            _groupsDependentDisplaySettings.SetPercentageModeWithoutChangingBusiness(value);
        }

        public void ActivateLayoutOnSelection()
        {
            // Sets ActivateOnSelection on the layout of the current group-dependent settings.
            LayoutSettings.Layout.ActivateOnSelection = true;
        }

        public void OnStateChanged(State newState)
        {
            LayoutSettings.OnStateChanged(newState);
        }

        /// <summary>
        /// Sets the setup-changed flag to true and notifies listeners if it was false before.
        /// </summary>
        public void RaiseSetupChangedEvent()
        {
            SetIsSetupChange(true);
        }

        /// <summary>
        /// Replaces the group-dependent settings without disposing the previous instance, so the
        /// caller decides what happens to the old one.
        /// </summary>
        internal void UpdateGroupsDependentSettings(PercentageMode percentageMode, IInternalGroups groupCollection, IInternalLayoutSelector layoutSelector, ISpecimen specimen)
        {
            _groupsDependentDisplaySettings = CreateGroupsDependentSettings(percentageMode, groupCollection, layoutSelector, specimen);
        }

        private void OnShowCursorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
            {
                return;
            }
            // Turning the cursor off also hides the A-scan readings, while turning it back on
            // leaves the readings hidden.
            if (!ShowCursor.Value)
            {
                ShowAscanReadings.Value = false;
            }
        }

        /// <summary>
        /// The getter and setter pair behind ProbePreview; the value may be null and is stored
        /// without any checks or notifications.
        /// </summary>
        private IProbeData GetProbePreview()
        {
            return _probePreviewValue;
        }

        private void SetProbePreview(IProbeData value)
        {
            _probePreviewValue = value;
        }
    }
}
