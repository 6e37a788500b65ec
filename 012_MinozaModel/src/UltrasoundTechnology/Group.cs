/*
 * Adapts one business inspection group, either phased-array/conventional or total focusing method
 * (TFM), into the model layer's group. It ties together the amplitude, velocity, formation, gate,
 * thickness-source, reading, C-scan, cursor and palette objects that hang off it. The constructor
 * builds these in a fixed order because later pieces read earlier ones, and it subscribes to
 * business-group, probe-assembly, specimen and gate events that Dispose and the swap methods later
 * remove. SetBusinessGroup replaces the business group in place and rebuilds the
 * technology-specific parts only when entering or leaving TFM. Setups come in through the
 * constructor and ApplySetup and go out through ExtractSetup, while ConfigurePipeline routes the
 * group to either the TFM end-scan configurator or the B-scan and C-scan configurators.
 */
namespace Minoza.Model.UltrasoundTechnology
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using BaseUtil.Net;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Disposable;
    using BaseUtil.Net.Extensions;
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;
    using BaseUtil.Net.Value.Presentation;
    using DataComponent;
    using Inspection;
    using Minoza.BusinessCore;
    using Minoza.BusinessCore.Calibration;
    using Minoza.BusinessCore.Calibration.WedgeProfiler;
    using Minoza.BusinessCore.FullMatrixCapture;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Data;
    using Minoza.Model.Diagnostic;
    using Minoza.Model.Display;
    using Minoza.Model.Display.Palette;
    using Minoza.Model.File;
    using Minoza.Model.Inspection;
    using Minoza.Model.Layout.Configuration;
    using Minoza.Model.Layout.Configuration.Configurators;
    using Minoza.Model.Playback;
    using Minoza.Model.Position;
    using Minoza.Model.Probe;
    using Minoza.Model.Reading;
    using Minoza.Model.Setup;
    using Minoza.Model.Setup.Enums;
    using Minoza.Model.Specimen;
    using Minoza.Model.Tool;
    using Minoza.Model.UltrasoundTechnology.Calibration;
    using Minoza.Model.UltrasoundTechnology.Calibration.DGS;
    using Minoza.Model.UltrasoundTechnology.Gate;
    using Minoza.Model.UltrasoundTechnology.MultiElement;
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using Minoza.Model.UltrasoundTechnology.Sizing.Converters;
    using Minoza.Model.UltrasoundTechnology.Sizing.Dac;
    using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
    using Minoza.Model.UltrasoundTechnology.SingleElement;
    using Minoza.Model.UltrasoundTechnology.Zoom;
    using WinUtil.Net.Linq;
    using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;
    using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;
    using TfmMode = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.TfmMode;
    using ThicknessSource = Minoza.Model.UltrasoundTechnology.Gate.ThicknessSource;
    using IGateCollection = Minoza.Model.UltrasoundTechnology.Gate.IGateCollection;
    using Comparison = BaseUtil.Net.Math.Comparison;
    using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
    using IProbe = Minoza.Model.Probe.IProbe;
    using AxisType = Minoza.Model.Data.AxisType;
    using PositionType = Minoza.Model.Position.PositionType;
    using DataSourceType = Minoza.Model.Data.DataSourceType;
    using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;
    using GatePeakType = Minoza.Model.UltrasoundTechnology.Gate.GatePeakType;
    using ICalibrationState = Minoza.Model.UltrasoundTechnology.Calibration.ICalibrationState;
    using UnitSystem = Minoza.Model.Display.UnitSystem;
    using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

    /// <summary>
    /// Model-side wrapper around one business context group. The business group may be a
    /// phased-array/conventional group, a TFM group, or, after SetBusinessGroup, either one in
    /// turn. Members tied to the phased-array/conventional formation return null or do nothing
    /// while the group is TFM.
    /// </summary>
    internal sealed class Group : IInternalGroup
    {
        /// <summary>
        /// Builds the formation settings for a group. Percentage mode and velocity are passed as
        /// getters rather than values, so the built settings always read the group's current
        /// amplitude percentage mode and its current Velocity object, even after
        /// CreateVelocityFromFormation replaces it.
        /// </summary>
        public delegate IInternalFormationSettings FormationSettingsBuilder(IContextGroup businessGroup, Func<double> percentageModeGetter,
                                                                            Func<IVelocity> velocityGetter, UltrasoundCorrectionType correctionType, UltrasoundUnitType unitType, IInternalProbeAssembly probeAssembly);

        /// <summary>
        /// Process-type key used together with the group ID to index the pipeline configurator
        /// collections in both ConfigureTfmGroup and ConfigureUltrasoundGroup.
        /// </summary>
        private const uint FullDataProcessType = 20;

        private readonly ObservableValue<Technology> _groupTechnology;

        private readonly IObservableValue<ISpecimen> _specimen;

        private readonly IInternalFormationSettings _formationSettings;

        /// <summary>
        /// Created in CreateProperties; SetBusinessGroup re-points it to the new business data area
        /// instead of recreating it.
        /// </summary>
        private Patch _patch;

        private readonly SimpleValueProperty<string> _userName;

        private readonly SimpleValueProperty<string> _autoName;

        private readonly ValueProperty<IProbeAssembly> _probeAssemblyProperty;

        private readonly ObservableValue<IProbeAssembly> _probeAssemblyValue;

        /// <summary>
        /// Backing value of the thickness-source choice. It is read by the choice value's getter
        /// and written only through SetThicknessSource.
        /// </summary>
        private IThicknessSource _thicknessSource;

        private ChoiceProperty<IThicknessSource> _thicknessSourceProperty;

        private ChoiceValue<IThicknessSource> _thicknessSourceValue;

        /// <summary>
        /// Thickness sources currently offered to the user, rebuilt by FilterThicknessSourceList
        /// from the enabled gates. It exists only for phased-array/conventional groups and is
        /// disposed and nulled when the group becomes TFM.
        /// </summary>
        private LocalObservableList<IThicknessSource> _filteredThicknessSourceValues;

        /// <summary>
        /// Exists only for phased-array/conventional groups;
        /// RemovePhasedArrayConventionalGroupProperties sets it to null when switching to TFM.
        /// </summary>
        private SimpleValueProperty<bool> _timeCorrectedGainIsModificationByContext;

        private bool _isSizingModificationByContext;

        private ReadingSelector _readings;

        private ThicknessSettings _thicknessSettings;

        /// <summary>
        /// Null until SetStateMachine is called, so code running during construction checks it
        /// before reading CurrentState.
        /// </summary>
        private IInternalStateMachine _stateMachine;

        private readonly CScanDataSourceList _cscanDataSources;

        /// <summary>
        /// Holds one wrapper per model gate whose disposal removes that gate's thickness-update
        /// handlers, so all gate subscriptions can be dropped at once.
        /// </summary>
        private readonly DisposableComposite _gateDisposables = new DisposableComposite();

        private readonly Action _notifyModelSetupChanged;

        private readonly PalettesState _palettesState;

        private readonly GroupPositionCollection _internalPositionList;

        private readonly Zooms _zooms;

        private readonly CalibrationStatesAdapter _calibrationStates;

        private readonly DataCursor _scanDataCursor;

        private readonly DataCursor _indexDataCursor;

        private readonly IPlaybackCommandManager _playbackCommandManager;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly ICalibrationService _businessCalibrationService;
        private readonly AmplitudeSettings _amplitudeSettings;

        /// <summary>
        /// Thickness source the group would like to end up with after a gate change.
        /// ThicknessSourceFallbackHandler picks it when the choice list is rebuilt and it is still
        /// offered.
        /// </summary>
        private IThicknessSource _newThicknessSource;

        private readonly AscanDataSource _ascanDateSource;
        private string _userNameValue;
        private string _autoNameValue;
        private bool _disposed;
        private bool _displayReferenceBeam;

        /// <summary>
        /// Handlers are attached to and detached from whichever phased-array/conventional formation
        /// exists at that moment. While the formation is TFM, subscribing or unsubscribing does
        /// nothing.
        /// </summary>
        public event EventHandler FormationChanged
        {
            add
            {
                FormationPhasedArrayConventionalBase formation = PhasedArrayConventionalFormation;

                if (formation != null)
                {
                    formation.Changed += value;
                }
            }

            remove
            {
                FormationPhasedArrayConventionalBase formation = PhasedArrayConventionalFormation;
                if (formation != null)
                {
                    formation.Changed -= value;
                }
            }
        }

        public event Action DisplayReferenceBeamChanged;

        public uint ID => BusinessGroup.ID;

        public Technology ConnectorTechnology => BusinessGroup.ConnectorTechnology;

        public IPatch Patch => _patch;

        public IInternalPatch InternalPatch => _patch;

        public IChoiceProperty<IThicknessSource> ThicknessSource => _thicknessSourceProperty;

        public IObservableValue<Technology> GroupTechnology => _groupTechnology;

        /// <summary>
        /// This and the other members reaching through PhasedArrayConventionalFormation return null
        /// when the formation is TFM, so callers must expect null.
        /// </summary>
        public IChoiceProperty<uint> AveragingFactors => PhasedArrayConventionalFormation?.InternalDataFiltering.AveragingFactors;

        public IValueProperty<bool> IsLawGenerationSupported => PhasedArrayConventionalFormation?.IsLawGenerationSupported;

        public IChoiceProperty<UltrasoundCorrectionType> UltrasoundCorrectionType => PhasedArrayConventionalFormation?.InternalAScanWindow.UltrasoundCorrectionType;

        public INumericProperty<double> TotalGain => AmplitudeSettings.TotalGain;

        public IValueProperty<UltrasoundUnitType> UltrasoundUnitType => PhasedArrayConventionalFormation?.InternalAScanWindow.UltrasoundUnitType;

        public IChoiceProperty<RectificationType> RectificationType => AmplitudeSettings.RectificationType;

        public IChoiceProperty<AScanSynchronizationType> AScanSynchronization => PhasedArrayConventionalFormation?.InternalAScanWindow.SourceSynchronization;

        public IChoiceProperty<TransceiverMode> TransceiverMode => PhasedArrayConventionalFormation?.TransceiverMode;

        public INumericProperty<double> AScanRange => PhasedArrayConventionalFormation?.InternalAScanWindow.Range;

        public INumericProperty<double> ProgrammedAScanRange => PhasedArrayConventionalFormation?.InternalAScanWindow.ProgrammedRange;

        public INumericProperty<double> AScanStart => PhasedArrayConventionalFormation?.InternalAScanWindow.Start;

        public INumericProperty<double> ProgrammedAScanStart => PhasedArrayConventionalFormation?.InternalAScanWindow.ProgrammedStart;

        public IObservableValue<BaseUtil.Net.Unit.UnitType> UnitType => PhasedArrayConventionalFormation?.InternalAScanWindow.UnitType;

        public IValueProperty<string> UserName => _userName;

        public IValueProperty<string> AutoName => _autoName;

        public INumericProperty<double> ReferenceAmplitude => InternalAmplitudeSettings.ReferenceAmplitude;

        public INumericProperty<double> PulserFrequency => PhasedArrayConventionalFormation?.InternalDataFiltering.PulserFrequency;

        public INumericProperty<double> WedgeDelay => PhasedArrayConventionalFormation?.InternalAScanWindow.Delay;

        public INumericProperty<double> RejectionLevel => PhasedArrayConventionalFormation?.InternalDataFiltering.RejectionLevel;

        public IVelocity Velocity { get; private set; }

        public IValueProperty<IProbeAssembly> SourceProbeAssembly => _probeAssemblyProperty;

        public IFormationSettings FormationSettings => _formationSettings;

        public ICalibrationState CalibrationStates => _calibrationStates;

        public IValueProperty<bool> IsVideoFilterEnabled => PhasedArrayConventionalFormation?.InternalDataFiltering.IsVideoFilterEnabled;

        public IChoiceProperty<DataSourceType> DataSource => _ascanDateSource.DataSource;

        public INumericProperty<double> PulseWidth => PhasedArrayConventionalFormation?.InternalDataFiltering.PulseWidth;

        public IValueProperty<bool> TimeCorrectedGainIsModificationByContext => _timeCorrectedGainIsModificationByContext;

        public IAmplitudeSettings AmplitudeSettings => InternalAmplitudeSettings;

        public IPalettesState PalettesState => _palettesState;

        public IContextGroup BusinessGroup { get; private set; }

        public IPhasedArrayConventionalContextGroup BusinessPhasedArrayConventionalGroup { get; private set; }

        public ITotalFocusingMethodContextGroup BusinessTotalFocusingMethodGroup { get; private set; }

        public IReadingSelector Readings => _readings;

        public IThicknessSettings ThicknessSettings => _thicknessSettings;

        public IInternalThicknessSettings InternalThicknessSettings => _thicknessSettings;

        public VelocityPhasedArrayAndConventional PhasedArrayConventionalVelocity { get; private set; }
        public VelocityTotalFocusingMethod TotalFocusingMethodVelocity { get; private set; }

        public IReadOnlyList<IGate> InternalGates => PhasedArrayConventionalFormation?.ContextsAndGates.Gates;

        public IContextCollection InternalContexts => PhasedArrayConventionalFormation?.ContextsAndGates?.Contexts;

        public IInternalAmplitudeSettings InternalAmplitudeSettings => _amplitudeSettings;

        public IInternalFormationSettings InternalFormationSettings => _formationSettings;

        public ISizing Sizing => BusinessGroup.Sizing;

        [Obsolete("Null if this is TFM group")]
        private FormationPhasedArrayConventionalBase PhasedArrayConventionalFormation => InternalFormationSettings?.UltrasoundFormation?.Value as FormationPhasedArrayConventionalBase;

        public Gate.GateID CurrentGateId { get; set; } = Gate.GateID.A;
        public IReadOnlyList<IChoiceProperty<CScanDataSource>> CScanDataSources => _cscanDataSources.CscanDataSources;

        public IGroupPositionCollection PositionList => _internalPositionList;

        public IZooms Zooms => _zooms;

        public ICursor ScanDataCursor => _scanDataCursor;

        public ICursor IndexDataCursor => _indexDataCursor;

        public IInternalProbeAssembly InternalProbeAssembly { get; private set; }

        public ChoiceValue<IThicknessSource> ThicknessSourceChoiceValue => _thicknessSourceValue;

        public bool InterpolationEnabled => ((IUltrasoundSettings)BusinessGroup).InterpolationEnabled;

        public uint InterpolationFactor => ((IUltrasoundSettings)BusinessGroup).InterpolationFactor;

        /// <summary>
        /// True when any gate is synchronized on something other than the pulse. It is false when
        /// there are no formation settings or no phased-array/conventional gates.
        /// </summary>
        public bool HasGateSynchronizationEnabled
        {
            get
            {
                if (InternalFormationSettings == null || InternalGates == null)
                {
                    return false;
                }

                return InternalGates.Any(x => x.SynchronizationType.Value != GateSynchronizationType.Pulse);
            }
        }

        /// <summary>
        /// True only if the business group reports at least one non-zero beam scan offset. TFM
        /// groups and a null offset list both give false.
        /// </summary>
        public bool HasBeamScanOffset => BusinessPhasedArrayConventionalGroup?.GetBeamScanOffsets()?.Any(offset => offset != 0) ?? false;

        public ICompliance CurveCompliance => BusinessGroup.Sizing.Compliance;

        /// <summary>
        /// The setter stores the flag and raises a change notification on the TCG-by-context
        /// property, whose getter reads this same field.
        /// </summary>
        public bool IsSizingModificationByContext
        {
            get => _isSizingModificationByContext;
            set
            {
                _isSizingModificationByContext = value;
                _timeCorrectedGainIsModificationByContext.NotifyValuePropertyChanged();
            }
        }

        public IMergedBScanWindow MergedBScanWindow => BusinessPhasedArrayConventionalGroup?.MergedBScanWindow;

        /// <summary>
        /// A non-TFM group reports DelayAndSum and silently ignores writes.
        /// </summary>
        public TotalFocusingMethod.TfmMode TfmMode
        {
            get => BusinessTotalFocusingMethodGroup == null ? TfmMode.DelayAndSum : BusinessTotalFocusingMethodGroup.TfmMode;
            set
            {
                if (BusinessTotalFocusingMethodGroup == null)
                {
                    return;
                }

                BusinessTotalFocusingMethodGroup.TfmMode = value;
            }
        }

        public bool IsEnvelopeEnabled
        {
            get => BusinessTotalFocusingMethodGroup.IsEnvelopeEnabled;
            set => BusinessTotalFocusingMethodGroup.IsEnvelopeEnabled = value;
        }

        /// <summary>
        /// DisplayReferenceBeamChanged is raised only when the value actually changes.
        /// </summary>
        public bool DisplayReferenceBeam
        {
            get => _displayReferenceBeam;
            set
            {
                if (_displayReferenceBeam == value)
                {
                    return;
                }

                _displayReferenceBeam = value;
                DisplayReferenceBeamChanged?.Invoke();
            }
        }

        public IReadOnlyList<IGate> Gates => InternalGates;

        /// <summary>
        /// Inputs are validated before anything is built. The setup and the business group must
        /// carry the same ID, otherwise an ArgumentException is thrown.
        /// </summary>
        internal Group(IContextGroup group, ICScanDataAccessor cScanDataAccessor, double percentageMode, GroupSetup groupSetup,
                       IInternalProbeAssembly probeAssembly, string autoName, IObservableValue<ISpecimen> specimen, FormationSettingsBuilder formationSettingsBuilder, IBusinessPipelineConfigurator businessPipelineConfigurator,
                       ICalibrationService businessCalibrationService,
                       Action notifyModelSetupChanged, IZoomAvailabilityRules zoomAvailabilityRules,
                       IInternalInspection inspection, ICollection<Reading.ReadingType> availableReadings,
                       IPlaybackCommandManager playbackCommandManager)
        {
            group.ThrowIfNull(nameof(group));
            groupSetup.ThrowIfNull(nameof(groupSetup));
            probeAssembly.ThrowIfNull(nameof(probeAssembly));
            specimen.ThrowIfNull(nameof(specimen));
            notifyModelSetupChanged.ThrowIfNull(nameof(notifyModelSetupChanged));
            zoomAvailabilityRules.ThrowIfNull(nameof(zoomAvailabilityRules));

            if (availableReadings == null)
            {
                throw new ArgumentNullException(nameof(availableReadings));
            }

            if (groupSetup.ID != group.ID)
            {
                throw new ArgumentException("Context group Id mismatch between group setup and business group");
            }

            _playbackCommandManager = playbackCommandManager;
            _businessPipelineConfigurator = businessPipelineConfigurator;

            BusinessGroup = group;
            BusinessPhasedArrayConventionalGroup = group as IPhasedArrayConventionalContextGroup;
            BusinessTotalFocusingMethodGroup = group as ITotalFocusingMethodContextGroup;
            _businessCalibrationService = businessCalibrationService;
            _notifyModelSetupChanged = notifyModelSetupChanged;
            // The auto name is built before anything else that might read AutoName.
            _autoName = InitializeAutoName(autoName);
            _userName = InitializeUserName(groupSetup.UserName);
            _groupTechnology = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<Technology>().Reset().SetValue(BusinessGroup.GroupTechnology).SetReadOnly(true).BuildResult();
            _zooms = new Zooms(zoomAvailabilityRules);

            // The probe assembly learns whether a TOFD group is attached. This is false for TFM
            // groups, because BusinessPhasedArrayConventionalGroup is null for them.
            probeAssembly.IsTofdGroupAttachedToProbeAssembly = BusinessPhasedArrayConventionalGroup?.IsTofd ?? false;
            InternalProbeAssembly = probeAssembly;
            _specimen = specimen;

            UltrasoundCorrectionType correctionType = SetupEnumsConverter.Convert(groupSetup.UltrasoundCorrectionType);
            UltrasoundUnitType unitType = SetupEnumsConverter.Convert(groupSetup.UltrasoundUnitType);

            // Amplitude settings and velocity must exist before the formation builder runs,
            // because the builder receives getters that read _amplitudeSettings.PercentageMode and
            // Velocity.
            _amplitudeSettings = CreateAmplitudeSettingsFromFormation(percentageMode, cScanDataAccessor);

            CreateVelocityFromFormation();
            _formationSettings = formationSettingsBuilder(group, () => _amplitudeSettings.PercentageMode, () => Velocity, correctionType, unitType, probeAssembly);
            InternalFormationSettings.SetTfmCanAutoAdjustGainUpdater(_amplitudeSettings);
            // The position list needs the formation's A-scan window, so it is created after the
            // formation settings. For TFM the window is null.
            _internalPositionList = new GroupPositionCollection(ID, _notifyModelSetupChanged, BusinessGroup.DataArea, InternalFormationSettings.GetInternalUltrasoundFormation()?.InternalAScanWindow);
            _internalPositionList.ApplySetup(groupSetup.GroupPositions);

            // The first data position on the index axis, or null if none exists, is handed to the
            // formation before the formation setup is applied.
            Minoza.Model.Position.Position indexPosition = _internalPositionList.GetPositions(AxisType.Index, PositionType.Data).FirstOrDefault();
            InternalFormationSettings.SetIndexPosition(indexPosition);

            InternalFormationSettings.ApplySetup(groupSetup.FormationSetup);
            // Gate selection is restored with context 0. The saved current context is selected
            // later by SelectContextById, after the properties exist.
            RestoreGateSelection(InternalFormationSettings, groupSetup);

            // The C-scan source list is built from the gates after the formation setup has been
            // applied, so it sees the restored gate set.
            _cscanDataSources = new CScanDataSourceList(InternalGates);
            ApplyCScanSourceSetup(groupSetup);

            _calibrationStates = new CalibrationStatesAdapter();

            // CreateProperties creates the thickness-source property that the A-scan data source
            // below receives. Inside InitializeThicknessSource the call on _ascanDateSource is
            // null-conditional, because that object does not exist yet at this point.
            CreateProperties(groupSetup, _notifyModelSetupChanged, availableReadings);
            InitializeProbeAssembly(out _probeAssemblyValue, out _probeAssemblyProperty);
            RegisterToBusinessGroupEvents();
            RegisterToProbeAssemblyEvents();
            // Called once so that the conventional ray-tracing leg count matches the probe
            // assembly's leg count from the start, not only after the first change event.
            OnProbeAssemblyLegCountChanged();

            SelectContextById(groupSetup.CurrentContextID);

            _zooms.ApplyPaletteZoomSetup(groupSetup.PaletteZoomSetups);

            _ascanDateSource = new AscanDataSource(groupSetup.DataSource, InternalFormationSettings, businessPipelineConfigurator, _thicknessSourceProperty, notifyModelSetupChanged, BusinessGroup);
            // The palette range is supplied as callbacks. The minimum follows the current
            // rectification type and the maximum is fixed.
            _palettesState = new PalettesState(ThicknessSettings, GetMinimumPalette, GetMaximumPalette, Units.Instance.CurrentUnitSystem.Value);
            _scanDataCursor = new DataCursor(inspection.ScanPosition, inspection.DistanceScanPosition, InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning.ScanOffset);
            _indexDataCursor = new DataCursor(inspection.IndexPosition, inspection.DistanceIndexPosition, InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning.IndexOffset);

            InternalFormationSettings.Type.PropertyChanged += OnFormationTypePropertyChanged;

            if (AScanSynchronization != null)
            {
                AScanSynchronization.PropertyChanged += OnAScanSynchronizationChanged;
            }

            // These updates bring the read-only flags and auto-gain availability in line with the
            // restored setup before any user interaction.
            UpdateAScanSynchronizationGateIReadOnly();
            UpdateCanAutoAdjustGainToReferenceAmplitude();
            UpdateGateAConfigurationTypeReadOnly();
            RegisterToSkewAngleChange();
            // The reference beam is shown by default only when the specimen has a weld.
            _displayReferenceBeam = _specimen.Value.HasWeld;
            _specimen.ValueChanged += OnSpecimenChanged;
        }

        private void OnSpecimenChanged(object sender, EventArgs e)
        {
            // Follows the new specimen's weld flag by writing the field directly, so
            // DisplayReferenceBeamChanged is not raised from here.
            _displayReferenceBeam = _specimen.Value.HasWeld;
        }

        /// <summary>
        /// Always removes the handler first so that repeated calls never subscribe twice. It then
        /// subscribes only while the formation is TFM, so any formation-type change re-evaluates
        /// the subscription.
        /// </summary>
        private void RegisterToSkewAngleChange()
        {
            InternalProbeAssembly.InternalMechanicalSettings.InternalSkewAngleChanged -= SkewAngleChanged;
            if (FormationSettings.Type.Value != FormationType.TotalFocusingMethod)
            {
                return;
            }

            InternalProbeAssembly.InternalMechanicalSettings.InternalSkewAngleChanged += SkewAngleChanged;
        }

        /// <summary>
        /// Reacts only to a turn of about 180 degrees. For example, 90 to 270 negates the first
        /// index data position, so 12 becomes -12, and then raises its change. A turn from 0 to 90,
        /// or no change at all, is ignored.
        /// </summary>
        private void SkewAngleChanged(object sender, SkewAngleChangedEventArgs e)
        {
            if (e.PreviousSkewAngle.AreApproximatelyEqual(e.SkewAngle))
            {
                return;
            }

            if (!Math.Abs(e.PreviousSkewAngle - e.SkewAngle).AreApproximatelyEqual(180))
            {
                return;
            }

            Minoza.Model.Position.Position indexPosition = PositionList.GetPositions(AxisType.Index, PositionType.Data)[0];
            indexPosition.Value *= -1;
            indexPosition.TriggerPositionChanged();
        }

        /// <summary>
        /// Rectified signals are shown on a 0 to 100 palette. Unrectified signals, which can be
        /// negative, use -100 to 100.
        /// </summary>
        private double GetMinimumPalette()
        {
            if (AmplitudeSettings.RectificationType.Value != UltrasoundTechnology.RectificationType.NoRectification)
            {
                return 0;
            }

            return -100;
        }

        private static double GetMaximumPalette()
        {
            return 100;
        }

        /// <summary>
        /// Idempotent through _disposed. It releases owned objects and detaches every event handler
        /// the constructor and the register methods attached.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _palettesState?.Dispose();

            InternalFormationSettings.Type.PropertyChanged -= OnFormationTypePropertyChanged;

            if (AScanSynchronization != null)
            {
                AScanSynchronization.PropertyChanged -= OnAScanSynchronizationChanged;
            }

            _amplitudeSettings?.Dispose();
            _thicknessSettings?.Dispose();
            _patch?.Dispose();
            _readings?.Dispose();
            _calibrationStates?.Dispose();
            _filteredThicknessSourceValues?.Dispose();
            _thicknessSourceProperty?.Dispose();
            _thicknessSourceValue?.Dispose();
            _probeAssemblyProperty?.Dispose();
            _cscanDataSources.Dispose();
            _ascanDateSource.Dispose();
            PhasedArrayConventionalVelocity?.Dispose();
            TotalFocusingMethodVelocity?.Dispose();
            InternalProbeAssembly.InternalMechanicalSettings.InternalSkewAngleChanged -= SkewAngleChanged;
            _specimen.ValueChanged -= OnSpecimenChanged;

            (_formationSettings as IDisposable)?.Dispose();
            _gateDisposables.Dispose();
            _scanDataCursor.Dispose();
            _indexDataCursor.Dispose();
            _disposed = true;

            UnregisterFromBusinessGroupEvents();
            UnregisterFromProbeAssemblyEvents();
        }

        private void OnAScanSynchronizationChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateAScanSynchronizationGateIReadOnly();
        }

        private void UpdateAScanSynchronizationGateIReadOnly()
        {
            if (InternalGates == null)
            {
                return;
            }

            if (!(InternalGates.FirstOrDefault(x => x.ID == 0) is IInternalGate gateI))
            {
                return;
            }

            gateI.AScanSynchronizationReadOnly.Value = AScanSynchronization.Value == AScanSynchronizationType.GateICrossing;
        }

        /// <summary>
        /// Null when the group is not phased-array/conventional.
        /// </summary>
        public double? GetWedgeToSpecimenGapInMeters(double wedgeLengthInMeters, double wedgeRadiusInMeters)
        {
            return BusinessPhasedArrayConventionalGroup?.GetWedgeToSpecimenGapInMeters(wedgeLengthInMeters, wedgeRadiusInMeters);
        }

        /// <summary>
        /// Event handlers are removed from the old group when the scope opens and re-added when it
        /// closes. Because the unregister methods read BusinessPhasedArrayConventionalGroup, they
        /// must run before that property is reassigned below.
        /// </summary>
        public void SetBusinessGroup(IContextGroup newBusinessGroup)
        {
            using (new ScopeWrapper(UnregisterFromBusinessGroupEvents, RegisterToBusinessGroupEvents))
            {
                Technology previousGroupTechnology = BusinessGroup.GroupTechnology;
                Technology newGroupTechnology = newBusinessGroup.GroupTechnology;

                BusinessGroup = newBusinessGroup;
                // The patch is re-pointed to the new data area rather than recreated, so holders
                // of Patch keep a valid reference.
                _patch.SetBusinessDataArea(BusinessGroup.DataArea);

                BusinessPhasedArrayConventionalGroup = newBusinessGroup as IPhasedArrayConventionalContextGroup;
                BusinessTotalFocusingMethodGroup = newBusinessGroup as ITotalFocusingMethodContextGroup;
                _groupTechnology.SetValue(newBusinessGroup.GroupTechnology);

                // Amplitude settings keep their identity and only swap the business group they
                // read from, using whichever of the two group kinds the new group is.
                if (BusinessPhasedArrayConventionalGroup != null)
                {
                    _amplitudeSettings.SwapBusinessGroup(BusinessPhasedArrayConventionalGroup);
                }
                else
                {
                    _amplitudeSettings.SwapBusinessGroup(BusinessTotalFocusingMethodGroup);
                }

                // The old velocity objects are disposed and a new one matching the new group kind
                // becomes Velocity. The formation builder's getter picks it up on its next read.
                CreateVelocityFromFormation();

                InternalFormationSettings.SetBusinessGroup(newBusinessGroup);
                InternalFormationSettings.SetTfmCanAutoAdjustGainUpdater(_amplitudeSettings);

                // Readings are reset only when entering or leaving TFM. When the new group is TFM,
                // the technique is forced to pulse-echo.
                if (NeedToUpdateReading(previousGroupTechnology, newGroupTechnology))
                {
                    // Non-TFM phased-array/conventional groups keep their own inspection
                    // technique. A TFM target, or a group that is not phased-array/conventional,
                    // uses Standard.
                    InspectionTechnique inspectionTechnique = BusinessPhasedArrayConventionalGroup != null && newGroupTechnology != Technology.FullMatrixCaptureUltrasound ? BusinessPhasedArrayConventionalGroup.InspectionTechnique.Value : InspectionTechnique.Standard;

                    UpdateReadings(newGroupTechnology, inspectionTechnique, GetTfmMode());
                }

                InitializeCalibrationStates();

                // Leaving TFM restores the PA/UT-only properties with default thickness settings.
                // The TCG-by-context flag starts false.
                if (previousGroupTechnology == Technology.FullMatrixCaptureUltrasound && newGroupTechnology != Technology.FullMatrixCaptureUltrasound)
                {
                    InitializePhasedArrayConventionalGroupProperties(false);
                    InitializeThicknessSettings(DefaultState.DefaultThicknessSettings);
                    _palettesState.SetThicknessSettings(_thicknessSettings, Units.Instance.CurrentUnitSystem.Value);
                }
                else if (previousGroupTechnology != Technology.FullMatrixCaptureUltrasound && newGroupTechnology == Technology.FullMatrixCaptureUltrasound)
                {
                    // Entering TFM drops the thickness-source and TCG-by-context objects and the
                    // thickness settings, clears the palettes' thickness settings and zeroes the
                    // pulser element offset.
                    RemovePhasedArrayConventionalGroupProperties();
                    _thicknessSettings?.Dispose();
                    _thicknessSettings = null;
                    _palettesState.SetThicknessSettings(null, Units.Instance.CurrentUnitSystem.Value);
                    InternalProbeAssembly.BusinessPhasedArrayProbeAssembly.PulserElementOffset.Value = 0;
                }

                // The gate set may have changed with the technology, so the available C-scan
                // sources are recomputed and reset to their defaults.
                _cscanDataSources.UpdateAvailableCScanDataSources(InternalGates, false, false);
                _cscanDataSources.SetDefaultDataSources();
                _ascanDateSource.UpdateBusinessGroup(newBusinessGroup);
                UpdateCanAutoAdjustGainToReferenceAmplitude();
            }
        }

        /// <summary>
        /// The skew-angle subscription is re-evaluated first, for every change including a switch
        /// to TFM, before the guard below returns for TFM groups.
        /// </summary>
        private void OnFormationTypePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RegisterToSkewAngleChange();
            if (PhasedArrayConventionalFormation?.ContextsAndGates == null || BusinessPhasedArrayConventionalGroup == null)
            {
                return;
            }

            // The TOFD read-only update runs for any property change, but the Linear defaults and
            // the A-scan source update below run only when the Value property itself changed.
            if (InternalFormationSettings.IsFormationTofd())
            {
                UpdateGateAConfigurationTypeReadOnly();
            }

            if (e.PropertyName != "Value")
            {
                return;
            }

            if (InternalFormationSettings.Type.Value == FormationType.Linear)
            {
                SetDefaultValueForLinearAt0();
            }

            _ascanDateSource.OnFormationTypeChanged();
        }

        /// <summary>
        /// Resets gates and the A-scan window from the specimen thickness. For a 12 mm plate in a
        /// millimeter unit, the gate at position 0 gets start -5 and width 20, the other two gates
        /// get start 3 and width 12, every gate gets threshold 20, and the window gets start -10
        /// and range 3 × 12 + 10 = 46.
        /// </summary>
        private void SetDefaultValueForLinearAt0()
        {
            Gate.Gate gateA = InternalGates[0] as Gate.Gate;
            Gate.Gate gateB = InternalGates[1] as Gate.Gate;
            Gate.Gate gateI = InternalGates[2] as Gate.Gate;

            double thicknessInmm = GetThicknessInmm(_specimen.Value);

            SetGateDefaultSettings(gateA, -5, 20, 20, GatePeakType.First);
            SetGateDefaultSettings(gateB, 3, thicknessInmm, 20, GatePeakType.Highest);
            SetGateDefaultSettings(gateI, 3, thicknessInmm, 20, GatePeakType.Highest);

            double conversionFactor = UnitUtils.GetConversionFactor(BaseUtil.Net.Unit.UnitType.Millimeter, AScanStart.Unit);
            double start = -10 * conversionFactor;
            double range = (3 * thicknessInmm + 10) * conversionFactor;
            IInternalAScanWindow window = PhasedArrayConventionalFormation.InternalAScanWindow;
            window.SetWindow(start, range, window.ScaleFactor.Value, window.UltrasoundUnitTypeSettings.ContextRefractedAngle);

            ((IUltrasoundSettings)BusinessGroup).IsVideoFilterEnabled.Value = true;
            // The first two C-scan sources become thickness and gate A amplitude, so at least two
            // C-scan sources must exist.
            CScanDataSources[0].Value = CScanDataSource.CreateThicknessDataSource(null);
            CScanDataSources[1].Value = CScanDataSource.CreateAmplitudeDataSource(Gate.GateID.A);
        }

        /// <summary>
        /// The gate is enabled temporarily so its C-scan window, peak type and threshold can be
        /// set, and then its original enabled state is restored. Start and width are given in
        /// millimeters and converted to the gate's unit.
        /// </summary>
        private static void SetGateDefaultSettings(Gate.Gate gate, double start, double width, double threshold, GatePeakType defaultPeakType)
        {
            double conversionFactor = UnitUtils.GetConversionFactor(BaseUtil.Net.Unit.UnitType.Millimeter, gate.Start.Unit);
            bool isEnabled = gate.IsEnabled.Value;
            gate.IsEnabled.Value = true;
            gate.SetCscanWindow(start * conversionFactor, width * conversionFactor);
            gate.PeakType.Value = defaultPeakType;
            gate.Threshold.Value = threshold;
            gate.IsEnabled.Value = isEnabled;
        }

        /// <summary>
        /// Returns the wall thickness for plates, pipes and curved plates. Any other part type is
        /// treated as a bar, whose thickness is twice the radius, so a bar with a 15 mm radius
        /// gives 30.
        /// </summary>
        private static double GetThicknessInmm(ISpecimen specimen)
        {
            if (specimen.PartType.Value == PartType.Plate)
            {
                return specimen.Plate.Thickness.Value * UnitUtils.GetConversionFactor(specimen.Plate.Thickness.Unit, BaseUtil.Net.Unit.UnitType.Millimeter);
            }

            if (specimen.PartType.Value == PartType.Pipe || specimen.PartType.Value == PartType.CurvedPlate)
            {
                return specimen.Pipe.Thickness.Value * UnitUtils.GetConversionFactor(specimen.Pipe.Thickness.Unit, BaseUtil.Net.Unit.UnitType.Millimeter);
            }

            return specimen.Bar.Radius.Value * 2 * UnitUtils.GetConversionFactor(specimen.Bar.Radius.Unit, BaseUtil.Net.Unit.UnitType.Millimeter);
        }

        /// <summary>
        /// True only when TFM is entered or left. Changes between other technologies keep the
        /// current readings.
        /// </summary>
        private static bool NeedToUpdateReading(Technology oldTechnology, Technology newTechnology)
        {
            return oldTechnology != Technology.FullMatrixCaptureUltrasound && newTechnology == Technology.FullMatrixCaptureUltrasound || oldTechnology == Technology.FullMatrixCaptureUltrasound && newTechnology != Technology.FullMatrixCaptureUltrasound;
        }

        /// <summary>
        /// Replaces the whole reading selection with the default reading setup for that technology,
        /// technique and TFM mode.
        /// </summary>
        private void UpdateReadings(Technology technology, InspectionTechnique inspectionTechnique, TfmMode? tfmMode = null)
        {
            ReadingSetup setup = DefaultState.GetReadingSetup(technology, inspectionTechnique, tfmMode);
            ApplyReadingsSetup(setup);
        }

        /// <summary>
        /// Gates are restored for context 0 from the saved current gate ID. TFM formations without
        /// a gate accessor skip this.
        /// </summary>
        private static void RestoreGateSelection(IInternalFormationSettings formationSettings, GroupSetup groupSetup)
        {
            var formationContextsAndGates = formationSettings.GetInternalUltrasoundFormation()?.InternalGateAccessor;
            formationContextsAndGates?.RestoreGateSelection(groupSetup.GatesByContext, 0, (Gate.GateID)groupSetup.CurrentGateID);
        }

        /// <summary>
        /// Changing the user name to a different value notifies that the model setup changed.
        /// Assigning an equal value does nothing.
        /// </summary>
        private SimpleValueProperty<string> InitializeUserName(string initialUserName)
        {
            _userNameValue = initialUserName;

            return new SimpleValueProperty<string>(() => _userNameValue, userName =>
                                                                            {
                                                                                if (_userNameValue == userName)
                                                                                {
                                                                                    return;
                                                                                }

                                                                                _userNameValue = userName;
                                                                                _notifyModelSetupChanged?.Invoke();
                                                                            }, () => false);
        }

        /// <summary>
        /// Unlike the user name, a change here does not notify a setup change, and the last
        /// delegate returns true instead of false. ApplySetup writes _autoNameValue directly and
        /// then raises the property notification.
        /// </summary>
        private SimpleValueProperty<string> InitializeAutoName(string initialAutoName)
        {
            _autoNameValue = initialAutoName;

            return new SimpleValueProperty<string>(() => _autoNameValue, autoName =>
                                                                            {
                                                                                if (_autoNameValue == autoName)
                                                                                {
                                                                                    return;
                                                                                }

                                                                                _autoNameValue = autoName;
                                                                            }, () => true);
        }

        /// <summary>
        /// The property reads and writes the shared _isSizingModificationByContext field. Its last
        /// delegate compares the state machine's current state to Calibration, so it must not be
        /// evaluated before SetStateMachine has run.
        /// </summary>
        private void InitializeIsModificationByContext(bool initialTimeCorrectedGainIsModificationByContext)
        {
            _isSizingModificationByContext = initialTimeCorrectedGainIsModificationByContext;
            _timeCorrectedGainIsModificationByContext = new SimpleValueProperty<bool>(() => _isSizingModificationByContext,
                                                                                      value => { _isSizingModificationByContext = value; },
                                                                                      () => _stateMachine.CurrentState == State.Calibration);
        }

        private void InitializeCalibrationStates()
        {
            _calibrationStates.SetBusiness(BusinessGroup.CalibrationState);
        }

        /// <summary>
        /// The probe value always reads the current InternalProbeAssembly and throws if anything
        /// tries to set it. The property over it is read-only, so SetProbeAssembly must raise the
        /// notification itself.
        /// </summary>
        private void InitializeProbeAssembly(out ObservableValue<IProbeAssembly> probeValue, out ValueProperty<IProbeAssembly> probeProperty)
        {
            probeValue = ValueBuilderPool.Instance
                                         .GetObservableValueBuilderInstance<IProbeAssembly>()
                                         .SetValue(() => InternalProbeAssembly, probeAssembly => { throw new NotSupportedException(); }).BuildResult();

            probeProperty = PropertyBuilderPool.Instance
                                               .GetValuePropertyBuilderInstance<IProbeAssembly>()
                                               .SetSourceValue(probeValue).SetReadOnly(true).BuildResult();
        }

        /// <summary>
        /// True only for a pulser configured as a single linear array whose configured wedge is the
        /// default model.
        /// </summary>
        public bool IsDefaultWedgeIncompatible()
        {
            IProbe pulser = _probeAssemblyValue.Value.Pulser;
            IProbeData wedge = pulser.ConfiguredWedge.Value;
            return pulser.ProbeConfiguration == ProbeConfigurationType.SingleLinearArray && wedge.IsDefaultModel();
        }

        /// <summary>
        /// Sets the probe index offset to the negative of the smallest context index offset, for
        /// example -5 for a minimum of 5. This applies only to Linear phased-array formations.
        /// </summary>
        public void MoveProbeToSetFirstBeamToZeroOffset()
        {
            if (BusinessPhasedArrayConventionalGroup == null)
            {
                return;
            }

            if (BusinessPhasedArrayConventionalGroup.FormationType != FormationType.Linear)
            {
                return;
            }

            double minIndexOffset = BusinessPhasedArrayConventionalGroup.ContextCollection.MinimumIndexOffset;
            InternalProbeAssembly.InternalBusinessProbeAssemblyParameters.IndexOffset.Value = -minIndexOffset;
        }

        public bool IsMultiUt()
        {
            return BusinessGroup.IsMultiUt();
        }

        /// <summary>
        /// The list starts empty and is filled by FilterThicknessSourceList, and its first entry,
        /// which may be null, becomes the initial thickness source. The choice value reads
        /// _thicknessSource and writes through SetThicknessSource.
        /// </summary>
        private void InitializeThicknessSource()
        {
            _filteredThicknessSourceValues = new LocalObservableList<IThicknessSource>(null);
            FilterThicknessSourceList();
            _thicknessSource = _filteredThicknessSourceValues.FirstOrDefault();

            _thicknessSourceValue = new ChoiceValueBuilder<IThicknessSource>(nameof(InitializeThicknessSource)).SetAvailableItemsExternal(_filteredThicknessSourceValues)
                                                                                                               .SetValue(() => _thicknessSource, SetThicknessSource)
                                                                                                               .SetFallBackHandlerDelegated(ThicknessSourceFallbackHandler).BuildResult();


            _thicknessSourceProperty = PropertyBuilderPool.Instance
                                                          .GetChoicePropertyBuilderInstance<IThicknessSource>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeThicknessSource))
                                                          .SetSourceValue(ThicknessSourceChoiceValue).BuildResult("ThicknessSource_Property");

            _ascanDateSource?.UpdateThicknessSource(_thicknessSourceProperty);
            _thicknessSourceProperty.UpdateDebugInformation(GetType().FullName, nameof(InitializeThicknessSource));
            UpdateThicknessSourceReadonly();
        }

        /// <summary>
        /// Keeps the pending _newThicknessSource if the rebuilt list still offers it. Otherwise it
        /// takes the first available source, or null when none is available. It always reports that
        /// a choice was made.
        /// </summary>
        private bool ThicknessSourceFallbackHandler(IThicknessSource previousChoice, IEnumerable<IThicknessSource> availableChoices, out IThicknessSource newChoice)
        {
            var availableSources = availableChoices.ToList();

            if (availableSources.Contains(_newThicknessSource))
            {
                newChoice = _newThicknessSource;
            }
            else
            {
                newChoice = availableSources.IsNullOrEmpty() ? null : availableSources.First();
            }

            return true;
        }

        private void InitializeThicknessSettings(ThicknessSettingsSetup thicknessSettingsSetup)
        {
            _thicknessSettings = new ThicknessSettings(thicknessSettingsSetup, ThicknessSourceChoiceValue, _specimen);
        }

        /// <summary>
        /// Once a state machine exists, every new thickness source reconfigures the A-scan data
        /// source with the configuration applied immediately.
        /// </summary>
        private void SetThicknessSource(IThicknessSource thicknessSource)
        {
            _thicknessSource = thicknessSource;
            if (_stateMachine != null)
            {
                _ascanDateSource.ConfigureDataSource(_stateMachine.CurrentState, true);
            }
        }

        /// <summary>
        /// The patch and readings exist for every group kind. The TCG-by-context property,
        /// thickness source and thickness settings are built only for phased-array/conventional
        /// groups.
        /// </summary>
        private void CreateProperties(GroupSetup groupSetup, Action notifyModelSetupChanged, ICollection<Reading.ReadingType> availableReadings)
        {
            _patch = new Patch(BusinessGroup.DataArea);
            _readings = new ReadingSelector(groupSetup.ReadingSetup, notifyModelSetupChanged, availableReadings);

            InitializeCalibrationStates();

            if (BusinessPhasedArrayConventionalGroup != null)
            {
                InitializePhasedArrayConventionalGroupProperties(groupSetup.TimeCorrectedGainIsModificationByContext);
                InitializeThicknessSettings(groupSetup.ThicknessSettings);
            }
        }

        private void InitializePhasedArrayConventionalGroupProperties(bool timeCorrectedGainIsModificationByContext)
        {
            InitializeIsModificationByContext(timeCorrectedGainIsModificationByContext);
            InitializeThicknessSource();
        }

        private void RemovePhasedArrayConventionalGroupProperties()
        {
            _timeCorrectedGainIsModificationByContext = null;
            _filteredThicknessSourceValues?.Dispose();
            _filteredThicknessSourceValues = null;
            _thicknessSourceValue?.Dispose();
            _thicknessSourceValue = null;
            _thicknessSourceProperty?.Dispose();
            _thicknessSourceProperty = null;
        }

        /// <summary>
        /// Passing the same assembly again does nothing. Otherwise the leg-count handler moves to
        /// the new assembly, the data filtering gets the new pulser, and observers of
        /// SourceProbeAssembly are notified.
        /// </summary>
        internal void SetProbeAssembly(IInternalProbeAssembly probeAssembly)
        {
            if (InternalProbeAssembly == probeAssembly)
            {
                return;
            }

            UnregisterFromProbeAssemblyEvents();
            InternalProbeAssembly = probeAssembly;
            RegisterToProbeAssemblyEvents();
            PhasedArrayConventionalFormation?.InternalDataFiltering.UpdateSelectedProbe(InternalProbeAssembly.InternalPulser);
            _probeAssemblyValue.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// For TFM only the stored mode changes. For phased-array/conventional groups, the
        /// reference amplitude is read before the mode changes so that, when needToUpdate is set,
        /// it can be re-expressed in the new mode. Gates in the current C-scan selector are then
        /// told without forcing an update.
        /// </summary>
        internal void OnPercentageModeChanged(double percentageMode, bool needToUpdate)
        {
            if (BusinessPhasedArrayConventionalGroup == null)
            {
                _amplitudeSettings.PercentageMode = percentageMode;
                return;
            }

            double amplitudeReference = AmplitudeSettings.ReferenceAmplitude.Value;
            _amplitudeSettings.PercentageMode = percentageMode;

            if (needToUpdate)
            {
                _amplitudeSettings.AdjustAmplitudeReferenceToPercentageMode(amplitudeReference);
            }

            PhasedArrayConventionalFormation.ContextsAndGates.SetPercentageMode(percentageMode, needToUpdate);
            PhasedArrayConventionalFormation.InternalDataFiltering.SetPercentageMode(percentageMode, needToUpdate);

            foreach (Gate.Gate gate in PhasedArrayConventionalFormation.CScanGateAccessor.GetCurrentGateSelector().AvailableValues.OfType<Gate.Gate>())
            {
                gate.OnPercentageModeChanged(percentageMode, false);
            }
        }

        /// <summary>
        /// The A-scan source is updated first, then the formation receives the current state, which
        /// requires a state machine.
        /// </summary>
        public void OnStateChanged()
        {
            _ascanDateSource.OnStateChanged();
            InternalFormationSettings.OnStateChanged(_stateMachine.CurrentState);
        }

        /// <summary>
        /// Does nothing before a state machine is set, and reconfigures without applying the
        /// configuration.
        /// </summary>
        public void UpdateAscanDataSource()
        {
            if (_stateMachine == null)
            {
                return;
            }

            ConfigureDataSource(_stateMachine.CurrentState, applyConfiguration: false);
        }

        public void ConfigureDataSource(State state, bool applyConfiguration)
        {
            _ascanDateSource.ConfigureDataSource(state, applyConfiguration);
        }

        /// <summary>
        /// Phased-array/conventional groups subscribe to gate, gate-enabled and
        /// inspection-technique events and to the model gates. TFM groups subscribe only to mode
        /// changes.
        /// </summary>
        private void RegisterToBusinessGroupEvents()
        {
            if (BusinessPhasedArrayConventionalGroup != null)
            {
                BusinessPhasedArrayConventionalGroup.Gates.CollectionChanged += OnBusinessGatesCollectionChanged;
                BusinessPhasedArrayConventionalGroup.GatesEnabledChanged += OnBusinessGroupGatesEnabledChanged;
                BusinessPhasedArrayConventionalGroup.InspectionTechniqueChanged += OnInspectionTechniqueChanged;
                RegisterToModelGates();
            }
            else if (BusinessTotalFocusingMethodGroup != null)
            {
                BusinessTotalFocusingMethodGroup.TfmModeChanged += OnTfmModeChanged;
            }
        }

        private void RegisterToProbeAssemblyEvents()
        {
            InternalProbeAssembly.LegCountChanged += OnProbeAssemblyLegCountChanged;
        }

        private void UnregisterFromProbeAssemblyEvents()
        {
            InternalProbeAssembly.LegCountChanged -= OnProbeAssemblyLegCountChanged;
        }

        private void UnregisterFromBusinessGroupEvents()
        {
            if (BusinessPhasedArrayConventionalGroup != null)
            {
                BusinessPhasedArrayConventionalGroup.Gates.CollectionChanged -= OnBusinessGatesCollectionChanged;
                BusinessPhasedArrayConventionalGroup.GatesEnabledChanged -= OnBusinessGroupGatesEnabledChanged;
                BusinessPhasedArrayConventionalGroup.InspectionTechniqueChanged -= OnInspectionTechniqueChanged;
                UnregisterFromBusinessContextGroupGates();
            }
            else if (BusinessTotalFocusingMethodGroup != null)
            {
                BusinessTotalFocusingMethodGroup.TfmModeChanged -= OnTfmModeChanged;
            }
        }

        /// <summary>
        /// Clears previous per-gate subscriptions, then wires each gate's peak-type and event-type
        /// changes to the thickness-source handlers. The loop variable is copied so each closure
        /// keeps its own gate, and each wrapper's second delegate removes both handlers.
        /// </summary>
        private void RegisterToModelGates()
        {
            IGateCollection gateCollection = PhasedArrayConventionalFormation?.ContextsAndGates.Gates;

            if (gateCollection == null)
            {
                return;
            }

            _gateDisposables.Clear();

            foreach (IInternalGate gate in gateCollection)
            {
                IInternalGate gate1 = gate;
                Action peakTypeChanged = () => OnGatePeakTypeChanged(gate1);
                Action eventTypeChanged = () => OnGateEventTypeChanged(gate1);
                gate1.UpdateThicknessAfterPeakTypeChange += peakTypeChanged;
                gate1.UpdateThicknessAfterEventTypeChange += eventTypeChanged;
                ScopeWrapper gateDisposable = new ScopeWrapper(() => { }, () =>
                                                                              {
                                                                                  gate1.UpdateThicknessAfterPeakTypeChange -= peakTypeChanged;
                                                                                  gate1.UpdateThicknessAfterEventTypeChange -= eventTypeChanged;
                                                                              });

                _gateDisposables.Add(gateDisposable);
            }
        }

        private void UnregisterFromBusinessContextGroupGates()
        {
            _gateDisposables.Clear();
        }

        /// <summary>
        /// Per-gate handlers are dropped before the formation rebuilds its gates and re-added
        /// afterwards, so they attach to the new model gate objects rather than to the replaced
        /// ones.
        /// </summary>
        private void OnBusinessGatesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (BusinessPhasedArrayConventionalGroup == null)
            {
                return;
            }

            UnregisterFromBusinessContextGroupGates();
            InternalFormationSettings.OnBusinessGatesCollectionChanged();
            RegisterToModelGates();
        }

        /// <summary>
        /// A setup with another group's ID throws InvalidOperationException. The user name goes
        /// through its property, so a change still notifies a setup change.
        /// </summary>
        public void ApplySetup(GroupSetup newSetup)
        {
            if (newSetup.ID != ID)
            {
                throw new InvalidOperationException($"Setup for group id {newSetup.ID} passed to group {ID}");
            }

            UserName.Value = newSetup.UserName;
            _autoNameValue = newSetup.AutoName;
            _autoName.NotifyValuePropertyChanged();
            _ascanDateSource.ApplySetup(newSetup.DataSource);
            IInternalUltrasoundFormation formation = InternalFormationSettings.GetInternalUltrasoundFormation();

            // A-scan window, TCG-by-context flag, gate selection, thickness settings and formation
            // setup are restored only when an ultrasound formation exists, which is the case for
            // phased-array/conventional groups.
            if (formation != null)
            {
                formation.InternalAScanWindow.ApplySetup(newSetup);
                IsSizingModificationByContext = newSetup.TimeCorrectedGainIsModificationByContext;
                formation.InternalGateAccessor.RestoreGateSelection(newSetup.GatesByContext, (uint)newSetup.CurrentContextID, SetupEnumsConverter.Convert((Minoza.Model.Setup.Enums.GateID)newSetup.CurrentGateID));
                _thicknessSettings.ApplySetup(newSetup.ThicknessSettings, InternalGates);
                InternalFormationSettings.ApplySetup(newSetup.FormationSetup);
            }

            SelectContextById(newSetup.CurrentContextID);
            ApplyCScanSourceSetup(newSetup);
            ApplyReadingsSetup(newSetup.ReadingSetup);
            _internalPositionList.ApplySetup(newSetup.GroupPositions);
            _zooms.ApplyPaletteZoomSetup(newSetup.PaletteZoomSetups);
        }

        /// <summary>
        /// Only indexes present on both sides are restored. For example, three saved sources with
        /// two available slots restore the first two, and a null saved list changes nothing.
        /// </summary>
        private void ApplyCScanSourceSetup(GroupSetup groupSetup)
        {
            if (groupSetup.CScanSources == null)
            {
                return;
            }

            int loadedCScanCount = groupSetup.CScanSources.Count;
            int commonCScanCount = Math.Min(CScanDataSources.Count, loadedCScanCount);

            for (int i = 0; i < commonCScanCount; i++)
            {
                CScanDataSources[i].Value = GetCScanDataSourceFromSetup(groupSetup.CScanSources[i]);
            }
        }

        private void ApplyReadingsSetup(ReadingSetup readingsSetup)
        {
            _readings.ApplySetup(readingsSetup);
        }

        private TfmMode? GetTfmMode()
        {
            return (BusinessGroup as ITotalFocusingMethodContextGroup)?.TfmMode;
        }

        /// <summary>
        /// Requires the argument to be this concrete Group type; any other implementation fails the
        /// cast.
        /// </summary>
        public static GroupSetup ExtractSetup(IInternalGroup group)
        {
            return ((Group)group).ExtractSetup();
        }

        /// <summary>
        /// TFM setups store fixed correction, unit and gate values, with empty thickness settings.
        /// Every other technology reads them from the A-scan window.
        /// </summary>
        public GroupSetup ExtractSetup()
        {
            GroupSetup setup;
            List<PaletteZoomSetup> paletteZoomSetup = _zooms.ExtractPaletteZoomSetup();
            // For TFM the current context ID is not set, so it keeps the GroupSetup default.
            if (GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                setup = new GroupSetup
                        {
                            ID = ID,
                            UltrasoundCorrectionType = Minoza.Model.Setup.Enums.UltrasoundCorrectionType.FullPath,
                            UltrasoundUnitType = Minoza.Model.Setup.Enums.UltrasoundUnitType.Distance,
                            TimeCorrectedGainIsModificationByContext = false,
                            DataSource = SetupEnumsConverter.Convert(DataSource.Value),
                            GatesByContext = false,
                            CurrentGateID = 0,
                            ThicknessSettings = new ThicknessSettingsSetup(),
                            GroupPositions = _internalPositionList.ExtractSetup(),
                            FormationSetup = InternalFormationSettings.ExtractSetup()
                        };
            }
            else
            {
                IInternalAScanWindow Ascan = InternalFormationSettings.GetInternalUltrasoundFormation().InternalAScanWindow;
                // For a phased-array/conventional group without contexts, the saved current
                // context falls back to 0.
                IContextSelector intContext = InternalContexts?.ContextSelector;

                setup = new GroupSetup
                        {
                            ID = ID,
                            UltrasoundCorrectionType = SetupEnumsConverter.Convert(Ascan.UltrasoundCorrectionType.Value),
                            UltrasoundUnitType = SetupEnumsConverter.Convert(Ascan.UltrasoundUnitType.Value),
                            TimeCorrectedGainIsModificationByContext = TimeCorrectedGainIsModificationByContext.Value,
                            DataSource = SetupEnumsConverter.Convert(DataSource.Value),
                            GatesByContext = false,
                            CurrentGateID = GetCurrentGateId(this),
                            ThicknessSettings = _thicknessSettings.ExtractSetup(),
                            GroupPositions = _internalPositionList.ExtractSetup(),
                            CurrentContextID = intContext?.SelectedContextID.Value ?? 0,
                            FormationSetup = InternalFormationSettings.ExtractSetup()
                        };
            }

            setup.PaletteZoomSetups = paletteZoomSetup;
            setup.UserName = UserName.Value;
            setup.AutoName = AutoName.Value;
            setup.ReadingSetup = ExtractReadingSetup();

            var cscanSources = new List<CScanSourceSetup>();
            // Each C-scan source is saved as flags plus an optional gate, and the gate is
            // converted only when the source has one.
            foreach (IChoiceProperty<CScanDataSource> property in CScanDataSources)
            {
                CScanDataSource source = property.Value;
                Minoza.Model.Setup.Enums.GateID? gate = null;

                if (source.Gate.HasValue)
                {
                    gate = SetupEnumsConverter.Convert(source.Gate.Value);
                }

                cscanSources.Add(new CScanSourceSetup
                                 {
                                     Gate = gate,
                                     IsPosition = source.IsPosition,
                                     IsAmplitude = source.IsAmplitude,
                                     IsThickness = source.IsThickness
                                 });
            }

            setup.CScanSources = cscanSources;
            return setup;
        }

        /// <summary>
        /// A fresh setup is extracted on each call and compared with GroupSetup's own Equals.
        /// </summary>
        public bool CompareSetup(GroupSetup setupToCompare)
        {
            GroupSetup thisSetup = ExtractSetup();
            return thisSetup.Equals(setupToCompare);
        }

        public ReadingSetup ExtractReadingSetup()
        {
            return _readings.ExtractSetup();
        }

        /// <summary>
        /// The cursors and the A-scan source receive the state machine, which may be null. The
        /// formation is told the current state only when a state machine is present.
        /// </summary>
        public void SetStateMachine(IInternalStateMachine stateMachine)
        {
            _stateMachine = stateMachine;
            _scanDataCursor.SetStateMachine(stateMachine);
            _indexDataCursor.SetStateMachine(stateMachine);
            _ascanDateSource.SetStateMachine(stateMachine);
            if (_stateMachine != null)
            {
                InternalFormationSettings.OnStateChanged(_stateMachine.CurrentState);
            }
        }

        /// <summary>
        /// Both the scan and the index cursors switch their position source together.
        /// </summary>
        public void SwapCursorPositionSource()
        {
            _scanDataCursor.SwapCursorPositionSource();
            _indexDataCursor.SwapCursorPositionSource();
        }

        /// <summary>
        /// Looks up the gate by gate ID among the current gates, and returns null when there are no
        /// phased-array/conventional gates or no match.
        /// </summary>
        public IGate GetGate(int contextId, Gate.GateID gateId)
        {
            return InternalGates?.FirstOrDefault(g => g.ID == (uint)gateId);
        }

        /// <summary>
        /// Non-TFM formations first update the A-scan distance unit and the gates' unit system.
        /// Formation settings and palettes are updated for every technology.
        /// </summary>
        public void OnUnitSystemChanged(UnitSystem unitSystem)
        {
            if (InternalFormationSettings.Type.Value != FormationType.TotalFocusingMethod)
            {
                PhasedArrayConventionalFormation.InternalAScanWindow.UltrasoundUnitTypeSettings.UpdateDistanceUnit();
                PhasedArrayConventionalFormation.ContextsAndGates.UpdateUnitSystem(unitSystem);
            }

            InternalFormationSettings.OnUnitSystemChanged(unitSystem);
            _palettesState?.OnUnitSystemChanged(unitSystem);
        }

        /// <summary>
        /// Does nothing when there is no phased-array/conventional formation or it has no contexts.
        /// </summary>
        public void SelectContextById(int id)
        {
            PhasedArrayConventionalFormation?.ContextsAndGates?.SelectContextById(id);
        }

        /// <summary>
        /// The amplitude flag takes precedence over the position flag, and both require a saved
        /// gate. A source with neither flag becomes a thickness source without a gate.
        /// </summary>
        private static CScanDataSource GetCScanDataSourceFromSetup(CScanSourceSetup cScanSourceSetup)
        {
            if (cScanSourceSetup.IsAmplitude)
            {
                return CScanDataSource.CreateAmplitudeDataSource(SetupEnumsConverter.Convert(cScanSourceSetup.Gate.Value));
            }

            if (cScanSourceSetup.IsPosition)
            {
                return CScanDataSource.CreatePositionDataSource(SetupEnumsConverter.Convert(cScanSourceSetup.Gate.Value));
            }

            return CScanDataSource.CreateThicknessDataSource(null);
        }

        /// <summary>
        /// Gives 0 when there is no ultrasound formation or no gate currently selected.
        /// </summary>
        private static uint GetCurrentGateId(IGroup group)
        {
            Gate.IGate gate = group.FormationSettings.UltrasoundFormation.Value?.CScanGateAccessor.GetCurrentGateSelector().Value;
            return gate?.ID ?? 0;
        }

        /// <summary>
        /// Derives the source that matches the gate's new event type, rebuilds the list and selects
        /// that source explicitly. The read-only flag is then refreshed from the new list size.
        /// </summary>
        private void OnGateEventTypeChanged(IGate gate)
        {
            GateEventType eventType = gate.EventType.Value;
            _newThicknessSource = Gate.ThicknessSource.CreateNewWithGateEventChanged(_thicknessSource, (Gate.GateID)gate.ID, eventType);
            FilterThicknessSourceList();
            ThicknessSourceChoiceValue.SetValue(_newThicknessSource);
            UpdateThicknessSourceReadonly();
        }

        /// <summary>
        /// Unlike the event-type handler, this does not select the new source directly. It relies
        /// on the fallback handler choosing _newThicknessSource when the rebuilt list no longer
        /// holds the current value.
        /// </summary>
        private void OnGatePeakTypeChanged(IGate gate)
        {
            GatePeakType peakType = gate.PeakType.Value;
            _newThicknessSource = Gate.ThicknessSource.CreateNewWithGatePeakTypeChanged(_thicknessSource, (Gate.GateID)gate.ID, peakType);
            FilterThicknessSourceList();
            UpdateThicknessSourceReadonly();
        }

        /// <summary>
        /// Enabling a gate keeps the current source as the target, while disabling one derives a
        /// source without that gate. C-scan sources are recomputed too, and gate 1 alone drives
        /// whether gain can auto-adjust.
        /// </summary>
        private void OnBusinessGroupGatesEnabledChanged(uint gateId, bool isEnabled)
        {
            IInternalGate internalGate = InternalGates[(int)gateId] as IInternalGate;
            _newThicknessSource = isEnabled ? _thicknessSource : Gate.ThicknessSource.CreateNewWithDisabledGate(_thicknessSource, (Gate.GateID)gateId);
            internalGate?.RaiseUpdateGateCycleHandler();
            FilterThicknessSourceList();
            UpdateThicknessSourceReadonly();
            _cscanDataSources.UpdateAvailableCScanDataSources(InternalGates, !isEnabled, isEnabled);

            if (gateId == 1)
            {
                _amplitudeSettings.UpdateCanAutoAdjustGain(isEnabled);
            }
        }

        /// <summary>
        /// A new inspection technique resets readings to that technique's defaults and tells the
        /// probe assembly whether the group is now TOFD.
        /// </summary>
        private void OnInspectionTechniqueChanged(InspectionTechnique inspectionTechnique)
        {
            UpdateReadings(BusinessGroup.GroupTechnology, inspectionTechnique);
            InternalProbeAssembly.IsTofdGroupAttachedToProbeAssembly = inspectionTechnique == InspectionTechnique.Tofd;
        }

        private void OnTfmModeChanged()
        {
            UpdateReadings(BusinessGroup.GroupTechnology, InspectionTechnique.Standard, GetTfmMode());
        }

        /// <summary>
        /// Copies the probe assembly's leg count into the conventional ray tracing only for an
        /// off-center assembly with a receiver in pulse-echo Conventional formation. Every other
        /// configuration is left untouched.
        /// </summary>
        private void OnProbeAssemblyLegCountChanged()
        {
            if (InternalProbeAssembly.HasReceiver &&
                !InternalProbeAssembly.IsCentered.Value &&
                TransceiverMode.Value == UltrasoundTechnology.TransceiverMode.PulseEcho &&
                InternalFormationSettings.Type.Value == FormationType.Conventional)
            {
                InternalFormationSettings.Conventional.Value.RayTracing.LegQuantity = InternalProbeAssembly.LegCount.Value;
            }
        }

        /// <summary>
        /// The phased-array/conventional kind is checked first. A business group of neither kind
        /// throws, so every Group is one of the two.
        /// </summary>
        private AmplitudeSettings CreateAmplitudeSettingsFromFormation(double percentageMode, ICScanDataAccessor cScanDataAccessor)
        {
            if (BusinessPhasedArrayConventionalGroup != null)
            {
                return CreateAmplitudeSettingsForNonTfm(percentageMode, cScanDataAccessor);
            }

            if (BusinessTotalFocusingMethodGroup != null)
            {
                return CreateAmplitudeSettingsForTfm(percentageMode, cScanDataAccessor);
            }

            throw new InvalidOperationException("No suitable PA/UT or TFM Business group found");
        }

        private AmplitudeSettings CreateAmplitudeSettingsForNonTfm(double percentageMode, ICScanDataAccessor cScanDataAccessor)
        {
            return new AmplitudeSettings(BusinessPhasedArrayConventionalGroup, percentageMode, cScanDataAccessor, _playbackCommandManager, _businessPipelineConfigurator);
        }

        private AmplitudeSettings CreateAmplitudeSettingsForTfm(double percentageMode, ICScanDataAccessor cScanDataAccessor)
        {
            return new AmplitudeSettings(BusinessTotalFocusingMethodGroup, percentageMode, cScanDataAccessor, _playbackCommandManager, _businessPipelineConfigurator);
        }

        /// <summary>
        /// Both previous velocity objects are disposed before exactly one new one is created for
        /// the current group kind.
        /// </summary>
        private void CreateVelocityFromFormation()
        {
            PhasedArrayConventionalVelocity?.Dispose();
            TotalFocusingMethodVelocity?.Dispose();

            if (BusinessPhasedArrayConventionalGroup != null)
            {
                PhasedArrayConventionalVelocity = new VelocityPhasedArrayAndConventional(BusinessPhasedArrayConventionalGroup, _specimen, InternalProbeAssembly);
                Velocity = PhasedArrayConventionalVelocity;
            }
            else if (BusinessTotalFocusingMethodGroup != null)
            {
                TotalFocusingMethodVelocity = new VelocityTotalFocusingMethod(BusinessTotalFocusingMethodGroup, _specimen);
                Velocity = TotalFocusingMethodVelocity;
            }
        }

        /// <summary>
        /// Builds the list from the enabled gates with IDs 0, 1 and 2. With all three enabled this
        /// gives four single-gate entries (two for gate 0) and five two-gate entries, nine in
        /// total. The list is sorted with the default ordering and holds a single null entry when
        /// no gate is enabled.
        /// </summary>
        private void FilterThicknessSourceList()
        {
            if (BusinessPhasedArrayConventionalGroup == null)
            {
                return;
            }

            var orderedList = new List<ThicknessSource>();
            Minoza.BusinessCore.IGate gate0 = BusinessPhasedArrayConventionalGroup.Gates[0u];
            Minoza.BusinessCore.IGate gateA = BusinessPhasedArrayConventionalGroup.Gates[1u];
            Minoza.BusinessCore.IGate gateB = BusinessPhasedArrayConventionalGroup.Gates[2u];

            AddThicknessSourceIfGateIsEnabled(orderedList, gate0);
            AddThicknessSourceIfGateIsEnabled(orderedList, gateA);
            AddThicknessSourceIfGateIsEnabled(orderedList, gateB);

            AddThicknessSourceIfBothGateIsEnabled(orderedList, gateB, gateA);
            AddThicknessSourceIfBothGateIsEnabled(orderedList, gateA, gate0);
            AddThicknessSourceIfBothGateIsEnabled(orderedList, gateB, gate0);

            if (!orderedList.Any())
            {
                orderedList.Add(null);
            }

            _filteredThicknessSourceValues.Swap(orderedList.OrderBy(x => x));
        }

        /// <summary>
        /// With one or zero choices, including the lone null placeholder, the thickness source
        /// cannot be edited.
        /// </summary>
        private void UpdateThicknessSourceReadonly()
        {
            ThicknessSourceChoiceValue.IsReadOnly = ThicknessSourceChoiceValue.AvailableValues.Count <= 1;
        }

        /// <summary>
        /// For phased-array/conventional groups, gain can auto-adjust when gate 1 is enabled. For
        /// TFM, the mode must not be PCI, gate 0 must be enabled, and the current index position
        /// must lie inside gate 0's index span, inclusive; for example 12 in [10, 20] passes and 25
        /// does not.
        /// </summary>
        private void UpdateCanAutoAdjustGainToReferenceAmplitude()
        {
            if (BusinessPhasedArrayConventionalGroup != null)
            {
                _amplitudeSettings.UpdateCanAutoAdjustGain(IsPhasedArrayGateEnabled(1));
            }
            else
            {
                TfmMode? tfmMode = GetTfmMode();
                bool canAutoAdjustGain = tfmMode != TfmMode.Pci && IsTfmGateEnabled(0);

                if (canAutoAdjustGain)
                {
                    canAutoAdjustGain &= IsDataCursorInsideBoxGate(BusinessTotalFocusingMethodGroup.Gates[0], FormationSettings.TotalFocusingMethod.Value.CurrentIndexPosition);
                }

                _amplitudeSettings.UpdateCanAutoAdjustGain(canAutoAdjustGain);
            }
        }

        /// <summary>
        /// Checks the gate count first so an ID beyond the collection yields false instead of an
        /// indexing error.
        /// </summary>
        private bool IsPhasedArrayGateEnabled(uint gateId)
        {
            int gateIndex = (int)gateId;

            return BusinessPhasedArrayConventionalGroup != null
                   && BusinessPhasedArrayConventionalGroup.Gates.Count > gateIndex
                   && BusinessPhasedArrayConventionalGroup.Gates[gateId].IsEnabled.Value;
        }

        private bool IsTfmGateEnabled(int gateIndex)
        {
            return BusinessTotalFocusingMethodGroup != null
                   && BusinessTotalFocusingMethodGroup.Gates.Count > gateIndex
                   && BusinessTotalFocusingMethodGroup.Gates[gateIndex].Enabled;
        }

        /// <summary>
        /// Both bounds are inclusive and use the library's comparison helpers rather than raw
        /// operators.
        /// </summary>
        private static bool IsDataCursorInsideBoxGate(IBoxGate boxGate, double currentIndexPosition)
        {
            return Comparison.IsGreaterThanOrEqual(currentIndexPosition, boxGate.IndexStart) && Comparison.IsSmallerThanOrEqual(currentIndexPosition, boxGate.IndexEnd);
        }

        public void SetCScanDataAccessor(ICScanDataAccessor cScanDataAccessor)
        {
            _amplitudeSettings.CScanDataAccessor = cScanDataAccessor;
        }

        public override string ToString()
        {
            return $"GroupId={ID} - GroupName={UserName.Value}";
        }

        /// <summary>
        /// Returns null for TFM groups. The editor is editable outside calibration and read-only
        /// while the state machine is in Calibration.
        /// </summary>
        public IDistanceAmplitudeCorrectionEditor CreateDacEditor(int contextIndex)
        {
            if (BusinessPhasedArrayConventionalGroup == null)
            {
                return null;
            }

            IUnitConverter<double> sizingUnitConverter = PhasedArrayConventionalFormation.InternalAScanWindow.UltrasoundUnitTypeSettings.SizingUnitConverter;
            AmplitudeRatioToAmplitudeConverter amplitudeRatioToAmplitudeConverter = new AmplitudeRatioToAmplitudeConverter(InternalAmplitudeSettings.ReferenceAmplitude);

            if (_stateMachine.CurrentState != State.Calibration)
            {
                return BusinessPhasedArrayConventionalGroup.CreateDacEditor(this, contextIndex, sizingUnitConverter, amplitudeRatioToAmplitudeConverter);
            }

            return BusinessPhasedArrayConventionalGroup.CreateReadOnlyDacEditor(this, contextIndex, sizingUnitConverter, amplitudeRatioToAmplitudeConverter);
        }

        /// <summary>
        /// Always created for the Analysis state, regardless of the current state, whereas the live
        /// editor takes the current state.
        /// </summary>
        public IDgsEditor CreateDgsEditor()
        {
            return new DgsEditor(_businessCalibrationService, BusinessPhasedArrayConventionalGroup, CurveCompliance, false, State.Analysis);
        }

        public ILiveDgsEditor CreateLiveDgsEditor()
        {
            return new LiveDgsEditor(_businessCalibrationService, BusinessPhasedArrayConventionalGroup, _stateMachine.CurrentState, CurveCompliance);
        }

        /// <summary>
        /// Only phased-array groups delegate to the business group; conventional and TFM groups
        /// always report false.
        /// </summary>
        public bool IsSizingCurveSynchronized()
        {
            if (BusinessGroup.GroupTechnology == Technology.FullMatrixCaptureUltrasound)
            {
                return false;
            }

            if (BusinessGroup.GroupTechnology == Technology.PhasedArrayUltrasound)
            {
                return ((IPhasedArrayConventionalContextGroup)BusinessGroup).IsSizingCurveSynchronized();
            }

            return false;
        }

        /// <summary>
        /// Uses the selected context of the given calibration selector and the group's current
        /// percentage mode. Throws NotSupportedException for TFM groups.
        /// </summary>
        public IManualDacCalibration CreateManualDacCalibration(IContextSelector calibrationContextSelector)
        {
            if (BusinessPhasedArrayConventionalGroup == null)
            {
                throw new NotSupportedException("Calibration not supported for this group.");
            }

            IUnitConverter<double> sizingUnitConverter = PhasedArrayConventionalFormation.InternalAScanWindow.UltrasoundUnitTypeSettings.SizingUnitConverter;
            AmplitudeRatioToAmplitudeConverter amplitudeRatioToAmplitudeConverter = new AmplitudeRatioToAmplitudeConverter(InternalAmplitudeSettings.ReferenceAmplitude);
            int contextIndex = calibrationContextSelector.SelectedContextID.Value;

            return BusinessPhasedArrayConventionalGroup.CreateManualDacCalibration(this, contextIndex, sizingUnitConverter, amplitudeRatioToAmplitudeConverter, _amplitudeSettings.PercentageMode, calibrationContextSelector);
        }

        public IDacCalibration CreateDacCalibration(ICalibrationEnvelopeGrabber envelopeGrabber, UnitSystem unitSystem)
        {
            if (BusinessPhasedArrayConventionalGroup == null)
            {
                throw new NotSupportedException("Calibration not supported for this group.");
            }

            IUnitConverter<double> sizingUnitConverter = PhasedArrayConventionalFormation.InternalAScanWindow.UltrasoundUnitTypeSettings.SizingUnitConverter;
            AmplitudeRatioToAmplitudeConverter amplitudeRatioToAmplitudeConverter = new AmplitudeRatioToAmplitudeConverter(InternalAmplitudeSettings.ReferenceAmplitude);

            return BusinessPhasedArrayConventionalGroup.CreateDacCalibration(envelopeGrabber, sizingUnitConverter, amplitudeRatioToAmplitudeConverter, _amplitudeSettings.PercentageMode, unitSystem);
        }

        public IWedgeProfilerCalibration CreateWedgeProfilerCalibration(WedgeProfilerCalibrationInput input)
        {
            if (BusinessPhasedArrayConventionalGroup == null)
            {
                throw new NotSupportedException("Calibration not supported for this group.");
            }

            return BusinessPhasedArrayConventionalGroup.CreateWedgeProfilerCalibration(input);
        }

        /// <summary>
        /// Only TFM groups support this calibration; every other group throws
        /// NotSupportedException.
        /// </summary>
        public ITfmTcgCalibration CreateTfmTcgCalibration(ICalibrationEnvelopeGrabber envelopeGrabber, UnitSystem unitSystem, Action clearEnvelope)
        {
            ITotalFocusingMethodContextGroup tfmContextGroup = BusinessGroup as ITotalFocusingMethodContextGroup;
            if (tfmContextGroup == null)
            {
                throw new NotSupportedException("Calibration not supported for this group.");
            }

            return tfmContextGroup.CreateTcgCalibration(envelopeGrabber, unitSystem, clearEnvelope);
        }

        /// <summary>
        /// TFM is sent to the TFM end-scan configurator. Every other technology is configured as a
        /// B-scan plus C-scan group.
        /// </summary>
        public void ConfigurePipeline(IGpuDestination gpuDestination)
        {
            if (GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                ConfigureTfmGroup(gpuDestination);
            }
            else
            {
                ConfigureUltrasoundGroup(gpuDestination);
            }
        }

        public bool IsAtLeastOneGateSynchronizedOnICrossing()
        {
            if (GroupTechnology.Value != Technology.PhasedArrayUltrasound)
            {
                return false;
            }

            return FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector().AvailableValues.Any(gate => gate.SynchronizationType.Value == GateSynchronizationType.GateICrossing);
        }

        /// <summary>
        /// The end-scan configurator for this group reads the TFM formation's current column.
        /// </summary>
        private void ConfigureTfmGroup(IGpuDestination gpuDestination)
        {
            ITotalFocusingMethodEndScanDataConfigurator endscanConfigurator = _businessPipelineConfigurator.TotalFocusingMethodEndScanData[FullDataProcessType, ID];
            int columnIndex = InternalFormationSettings.InternalTfmFormation.Value.CurrentColumnIndex;
            endscanConfigurator.SetColumnSource(((uint)columnIndex));
            endscanConfigurator.SetGpuDestination(gpuDestination);
        }

        public double GetAScanStartHalfPath()
        {
            return PhasedArrayConventionalFormation.InternalAScanWindow.GetHalfPathStart();
        }

        public double GetAScanRangeHalfPath()
        {
            return PhasedArrayConventionalFormation.InternalAScanWindow.GetHalfPathRange();
        }

        /// <summary>
        /// The B-scan reads the selected context, or context 0 when there are no contexts. Every
        /// C-scan source index is then passed to the multi-context configurator with this group as
        /// its source.
        /// </summary>
        private void ConfigureUltrasoundGroup(IGpuDestination gpuDestination)
        {
            int? contextIndex = FormationSettings.Contexts.Value?.ContextSelector.SelectedContextID.Value;
            IBScanDataConfigurator bScanConfigurator = _businessPipelineConfigurator.BScanDatas[FullDataProcessType, ID];
            bScanConfigurator.SetPositionCorrectionLevel(UltrasoundPositionCorrectionLevel.VolumeCorrected);
            bScanConfigurator.SetGpuDestination(gpuDestination);
            bScanConfigurator.SetContextSource(((uint)contextIndex.GetValueOrDefault()));
            if (_stateMachine.CurrentState == State.Analysis)
            {
                bScanConfigurator.SetIndexPosition(long.MinValue);
            }

            IMultiContextCScanDataConfigurator cscanConfigurator = _businessPipelineConfigurator.MultiContextCScanData[FullDataProcessType, ID];
            cscanConfigurator.UseDirectToGpu = true;
            cscanConfigurator.SetGpuDestination(gpuDestination);

            for (int i = 0; i < CScanDataSources.Count; i++)
            {
                cscanConfigurator.SetDataSource(this, i);
            }
        }

        /// <summary>
        /// Applies only to TOFD formations with gates, and then marks the gate with ID 1 as having
        /// a read-only configuration type.
        /// </summary>
        private void UpdateGateAConfigurationTypeReadOnly()
        {
            if (InternalGates == null)
            {
                return;
            }

            if (!InternalFormationSettings.IsFormationTofd())
            {
                return;
            }

            if (!(InternalGates.FirstOrDefault(x => x.ID == 1) is IInternalGate gateB))
            {
                return;
            }

            gateB.SetConfigurationTypeReadOnly(InternalFormationSettings.IsFormationTofd());
        }

        /// <summary>
        /// A disabled gate adds nothing. Gate 0 always offers both a crossing and a peak measure
        /// whatever its own event type, while other gates offer only their configured event type.
        /// The second measure is null for single-gate sources.
        /// </summary>
        private void AddThicknessSourceIfGateIsEnabled(ICollection<ThicknessSource> list, Minoza.BusinessCore.IGate gate)
        {
            if (!IsPhasedArrayGateEnabled(gate.ID))
            {
                return;
            }

            if (gate.ID == 0)
            {
                list.Add(new ThicknessSource(new ThicknessMeasure((Gate.GateID)gate.ID, GateEventType.Crossing, gate.PeakType.Value), null));
                list.Add(new ThicknessSource(new ThicknessMeasure((Gate.GateID)gate.ID, GateEventType.Peak, gate.PeakType.Value), null));
            }
            else
            {
                list.Add(new ThicknessSource(new ThicknessMeasure((Gate.GateID)gate.ID, gate.EventType, gate.PeakType.Value), null));
            }
        }

        /// <summary>
        /// Adds only when both gates are enabled. When the second gate is gate 0 it adds two pairs,
        /// one using its peak and one using its crossing; otherwise it adds one pair using both
        /// gates' configured event types.
        /// </summary>
        private void AddThicknessSourceIfBothGateIsEnabled(ICollection<ThicknessSource> list, Minoza.BusinessCore.IGate gate1, Minoza.BusinessCore.IGate gate2)
        {
            if (!IsPhasedArrayGateEnabled(gate1.ID) || !IsPhasedArrayGateEnabled(gate2.ID))
            {
                return;
            }

            if (gate2.ID == 0)
            {
                list.Add(new ThicknessSource(new ThicknessMeasure((Gate.GateID)gate1.ID, gate1.EventType, gate1.PeakType.Value),
                                             new ThicknessMeasure((Gate.GateID)gate2.ID, GateEventType.Peak, gate2.PeakType.Value)));
                list.Add(new ThicknessSource(new ThicknessMeasure((Gate.GateID)gate1.ID, gate1.EventType, gate1.PeakType.Value),
                                             new ThicknessMeasure((Gate.GateID)gate2.ID, GateEventType.Crossing, gate2.PeakType.Value)));
            }
            else
            {
                list.Add(new ThicknessSource(new ThicknessMeasure((Gate.GateID)gate1.ID, gate1.EventType, gate1.PeakType.Value),
                                             new ThicknessMeasure((Gate.GateID)gate2.ID, gate2.EventType, gate2.PeakType.Value)));
            }
        }
    }
}
