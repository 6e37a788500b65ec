/*
 * Runs one time-corrected gain calibration session for the group chosen by the selector given to
 * the constructor. The constructor sets gate A defaults, configures the acquisition pipelines, and
 * builds one business curve editor per context. It also builds one model TcgEditor per context on
 * top of those editors and starts a business calibration subprocess, which every later edit
 * applies through. Edits made on the displayed curve of the selected context are copied to the
 * other context curves by point index. Points are added either by a fixed time step or from
 * acquired envelopes. AcceptCalibration commits the curves, Reset rebuilds everything from empty
 * curves, and Leave unsubscribes, disposes and returns the instance to its uninitialized state.
 */
using PipelineId = Minoza.Model.Layout.Configuration.PipelineId;
namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    #region Import

    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Extensions;
    using BaseUtil.Net.Lock;
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;
    using BaseUtil.Net.Value.Presentation.Builder;
    using BusinessCore.Calibration;
    using BusinessCore.Data;
    using static BusinessCore.Pipeline.DataConfiguration;
    using static BusinessCore.Pipeline.SourceContextConfiguration;
    using Data;
    using Diagnostic;
    using Display;
    using Display.Palette;
    using Extensions;
    using JetBrains.Annotations;
    using Layout;
    using Layout.Builders;
    using Layout.Configuration;
    using Layout.Configuration.Configurators;
    using Layout.Data;
    using Layout.Disposition;
    using Layout.Scans;
    using Reading;
    using Sizing;
    using Specimen;
    using Tool;
    using UltrasoundFoundation;
    using Zoom;
    using Gate;
    using Comparison = BaseUtil.Net.Math.Comparison;
    using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;
    using DataType = Minoza.Model.Data.DataType;
    using GateConfigurationType = Minoza.Model.UltrasoundTechnology.Gate.GateConfigurationType;
    using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;
    using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
    using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
    using IContext = Minoza.BusinessCore.IContext;

    #endregion

    /// <summary>
    ///     The model representation of TCG calibration
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "The UI naming convention do not take into account this restriction.")]
    internal class TcgCalibration : ITcgCalibration, ILeavable
    {
        #region Const

        /// <summary>
        /// Attenuation factor passed unchanged to every business curve editor and to the
        /// calibration subprocess; zero here.
        /// </summary>
        private const double SpecimenAttenuationFactor = 0;

        /// <summary>
        /// Lower clip bound for the reference amplitude tolerance; the upper bound comes from
        /// CalculateToleranceMaximum.
        /// </summary>
        private const double ReferenceAmplitudeToleranceMinimumValue = 0;

        #endregion

        #region StaticFields

        /// <summary>
        /// Readings that the CalibrationReadingSetter is built with; Leave replaces them with an
        /// empty list.
        /// </summary>
        private static readonly ReadingType[] ReadingTypes =
        {
            ReadingType.GatedAmplitude,
            ReadingType.GatedLocation
        };

        #endregion

        #region Fields

        /// <summary>
        /// Wraps the group's context selector. Its SelectedContextID chooses which entry of
        /// _curvesList is displayed as _curveData.
        /// </summary>
        private readonly CalibrationContextSelector _contextSelector;

        /// <summary>
        /// One model curve per context, indexed by context ID, so each ID must be a valid index
        /// into this list. Rebuilt on construction and on Reset, and partly replaced after envelope
        /// additions.
        /// </summary>
        private List<TcgEditor> _curvesList;

        private readonly IChoiceProperty<IGroup> _groupSelector;

        /// <summary>
        /// Automatic mode sets this to false after a removal and TryAddPointUsingEnvelope sets it
        /// back to true; manual mode never clears it.
        /// </summary>
        private bool _isRemoveSelectedAvailable = true;
        /// <summary>
        /// Backing flag written through the setter of _isAddPointAvailableValue; the exposed value
        /// also requires the calibration not to be read-only.
        /// </summary>
        private bool _isAddPointAvailable = true;
        private readonly ObservableValue<bool> _isAddPointAvailableValue;
        /// <summary>
        /// Group taken from the selector value at construction; all gains, contexts and business
        /// data are read from it.
        /// </summary>
        private readonly IInternalGroup _targetGroup;

        /// <summary>
        /// Source of envelopes and I-crossing positions, and sink for the cycle data handlers
        /// registered by the pipeline configuration; may be null, in which case synchronization
        /// offsets are zero.
        /// </summary>
        private readonly ICalibrationAcquisitionController _calibrationAcquisitionController;

        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly ITimeCorrectedGain _businessTimeCorrectedGain;

        private readonly ICalibrationReadingConfigurator _readingsConfigurator;

        /// <summary>
        /// Null when no reading configurator factory is supplied.
        /// </summary>
        private readonly CalibrationReadingSetter _calibrationReadingSetter;

        /// <summary>
        /// Created only when the gate is updated; Leave disposes it.
        /// </summary>
        private readonly ConfigurationGatePositionsAccessor _configurationGatePositionsAccessor;

        private readonly IDisplaySettings _displaySettings;
        private readonly IPalettes _palettes;

        /// <summary>
        /// The entry of _curvesList for the selected context, which is the curve the UI edits;
        /// point and collection handlers are attached only to this curve.
        /// </summary>
        private TcgEditor _curveData;

        /// <summary>
        /// False until the constructor has finished and again after Leave; several public
        /// properties return null while it is false.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Business subprocess that holds the current calibration result; each edit ends with
        /// CurrentResult.Value.Apply. Replaced on Reset and cleared by Leave.
        /// </summary>
        private ITimeCorrectedGainCalibrationSubprocess _subProcessBusinessCalibration;
        private readonly SimpleNumericProperty<double> _referenceAmplitudeTolerance;
        /// <summary>
        /// Current tolerance in percent, always rounded to the reference amplitude resolution and
        /// clipped to the range 0 to CalculateToleranceMaximum.
        /// </summary>
        private double _referenceAmplitudeToleranceValue;

        /// <summary>
        /// Business curve editors keyed by context ID; model curves wrap these, and their curves
        /// are what gets sent to the subprocess.
        /// </summary>
        private Dictionary<uint, ITimeCorrectedGainCurveEditor> _businessCurveEditors;

        private readonly ICalibrationService _businessCalibration;

        private readonly bool _isManual;

        private readonly bool _isReadOnly;

        private readonly bool _isPositionGateSynchroOnGateI;
        private readonly bool _isAScanSynchroOnGateI;

        /// <summary>
        /// Starts false; edits and point additions set it to true, while Accept and Reset set it
        /// back to false.
        /// </summary>
        private readonly ObservableValue<bool> _isAcceptCalibrationAvailableValue;

        private readonly EmptyCyclePublisher _emptyCyclePublisher;

        /// <summary>
        /// Both gain properties are built once and rebound to the new subprocess values on restart;
        /// Leave disposes them and sets them to null.
        /// </summary>
        private NumericProperty<double> _gainOffset;
        private NumericProperty<double> _gain;

        /// <summary>
        /// Converts model positions to business time, using full path and no angle correction; its
        /// Angle is shared state that context changes and average computations overwrite.
        /// </summary>
        private ModelUltrasoundUnitConverter _positionModelToBusinessConverter;

        private readonly ChoiceValue<UltrasoundCorrectionType> _ultrasoundCorrectionTypeValue;

        private readonly IMergedAxisUpdater _mergedAxisUpdater;

        private readonly bool _isAcquisitionPipelineConfigurator;

        private readonly IInternalSpecimen _specimen;

        /// <summary>
        /// Null when no layout is requested; Leave disposes it.
        /// </summary>
        private readonly IInternalLayout _layoutDisplayed;
        private readonly TcgSectionEditor _tcgSectionEditor;
        private readonly IEditableTcgSection _tcgSection;
        /// <summary>
        /// One averaged position per successful envelope addition; RemoveSelected pops the last
        /// one, and Reset clears them all.
        /// </summary>
        private readonly LocalObservableList<TcgAveragePoint> _lastContextAveragePoints = new LocalObservableList<TcgAveragePoint>(null);
        private readonly ITimeCorrectedGainFactory _businessTimeCorrectedGainFactory;

        /// <summary>
        /// Converts true-depth positions to gate sound-path values; exists only when gate A exists.
        /// </summary>
        private ModelUltrasoundUnitConverter _trueDepthToSoundPathConverter;
        private readonly IGate _gateA;

        /// <summary>
        /// Reference gain activation captured at the first Reset; Leave restores it when the
        /// calibration is calibrated.
        /// </summary>
        private bool? _wasReferenceGainActivatedBeforeReset;

        #endregion

        #region Events

        /// <summary>
        ///     Occurs when the calibration is left.
        /// </summary>
        public event LeavedEventHandler Leaved;

        /// <summary>
        ///     Occurs when the displayed curve data changes.
        /// </summary>
        public event EventHandler CurveDataChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Null before initialization completes and after Leave.
        /// </summary>
        public IContextSelector ContextSelector
        {
            get
            {
                if (!this._isInitialized)
                {
                    return null;
                }

                return this._contextSelector;
            }
        }

        public ITcgSectionEditor TcgSectionEditor
        {
            get { return this._tcgSectionEditor; }
        }

        /// <summary>
        /// Null before initialization completes and after Leave; otherwise the curve of the
        /// selected context.
        /// </summary>
        public ITcgEditor CurveData
        {
            get
            {
                if (!this._isInitialized)
                {
                    return null;
                }

                return this._curveData;
            }
        }

        public INumericProperty<double> AScanStart
        {
            get { return this._targetGroup.AScanStart; }
        }

        public INumericProperty<double> AScanRange
        {
            get { return this._targetGroup.AScanRange; }
        }

        public INumericProperty<double> GeneralGain
        {
            get { return this._gain; }
        }

        public INumericProperty<double> GainOffset
        {
            get { return this._gainOffset; }
        }

        /// <summary>
        /// The gate A properties are set only when the constructor updates gates and stay null
        /// otherwise.
        /// </summary>
        public INumericProperty<double> GateAStart { get; }

        public INumericProperty<double> GateAWidth { get; }

        public INumericProperty<double> GateAThreshold { get; }

        public IChoiceProperty<GateConfigurationType> GateAConfigurationType { get; }

        public INumericProperty<double> ReferenceAmplitude
        {
            get { return this._targetGroup.ReferenceAmplitude; }
        }

        /// <summary>
        /// Null outside the initialized state; read-only while the group is calibrated.
        /// </summary>
        public INumericProperty<double> AmplitudeTolerance
        {
            get
            {
                if (!this._isInitialized)
                {
                    return null;
                }

                return this._referenceAmplitudeTolerance;
            }
        }

        /// <summary>
        /// Bound to the business calibration state; its change callback refreshes the read-only
        /// state of the tolerance.
        /// </summary>
        public IValueProperty<bool> IsCalibrated { get; }

        public IValueProperty<bool> IsAcceptCalibrationAvailable { get; set; }

        public IValueProperty<bool> IsRemoveSelectedAvailable { get; }

        public IValueProperty<bool> IsAddPointAvailable { get; }

        public IValueProperty<bool> IsModificationByContext { get; }

        public uint SourceGroupId
        {
            get { return this._targetGroup.ID; }
        }

        public string SourceGroupUserName
        {
            get { return this._targetGroup.UserName.Value; }
        }

        /// <summary>
        /// Null outside the initialized state; otherwise the active readings of the calibration
        /// reading configurator.
        /// </summary>
        public IObservableReadOnlyList<IReading> Readings
        {
            get
            {
                if (!this._isInitialized)
                {
                    return null;
                }

                return this._readingsConfigurator.SelectedActiveReadings;
            }
        }

        public ILayout LayoutDisplayed
        {
            get { return this._layoutDisplayed; }
        }

        public IObservableReadOnlyList<TcgAveragePoint> LastContextAveragePoints
        {
            get { return this._lastContextAveragePoints; }
        }

        /// <summary>
        /// Context ID selected in the group when the calibration started.
        /// </summary>
        protected int InitialContextId { get; }

        internal CalibrationReadingSetter CalibrationReadingSetter
        {
            get { return this._calibrationReadingSetter; }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes and begins a new TCG calibration.
        /// </summary>
        /// <param name="groupSelector">The group selector.</param>
        /// <param name="businessPipelineConfigurator">The business pipeline configurator.</param>
        /// <param name="calibrationAcquisitionController">CalibrationAcquisitionController is used for auto TCG.</param>
        /// <param name="readingConfiguratorFactory">The reading configurator factory.</param>
        /// <param name="businessTimeCorrectedGain">The business time corrected gain.</param>
        /// <param name="businessCalibration">The business calibration.</param>
        [SuppressMessage("ReSharper", "ExcessiveIndentation")]
        public TcgCalibration(IChoiceProperty<IGroup> groupSelector, ICalibrationAcquisitionController calibrationAcquisitionController,
            IBusinessPipelineConfigurator businessPipelineConfigurator, ICalibrationReadingConfiguratorFactory readingConfiguratorFactory,
            ITimeCorrectedGain businessTimeCorrectedGain, ICalibrationService businessCalibration,
            IDisplaySettings displaySettings, bool isManual, bool isReadOnly, IPalettes palettes,
            EmptyCyclePublisher emptyCyclePublisher, IMergedAxisUpdater mergedAxisUpdater, bool isPositionGateSynchro,
            bool isAScanSynchro, IInternalSpecimen specimen, bool isNeedLayout = true, bool isNeedUpdateGate = true,
            bool isAcquisitionPipelineConfigurator = false, bool isEditableContextSelector = true)
        {
            // The construction order matters: converters must exist before model curves are built,
            // business editors before the subprocess starts, and _isInitialized must be true
            // before the layout is created, because the automatic layout reads AmplitudeTolerance,
            // which is null until then. Only four arguments are checked for null here.
            groupSelector.ThrowIfNull("groupSelector");
            businessPipelineConfigurator.ThrowIfNull("businessPipelineConfigurator");
            businessTimeCorrectedGain.ThrowIfNull("businessTimeCorrectedGain");
            businessCalibration.ThrowIfNull("businessCalibration");

            this._groupSelector = groupSelector;
            // Cast to the internal group type; a value of any other IGroup implementation throws
            // InvalidCastException here.
            this._targetGroup = (IInternalGroup) groupSelector.Value;
            this._calibrationAcquisitionController = calibrationAcquisitionController;
            this._businessPipelineConfigurator = businessPipelineConfigurator;
            this._businessTimeCorrectedGain = businessTimeCorrectedGain;
            this._businessCalibration = businessCalibration;
            this._displaySettings = displaySettings;
            this._isManual = isManual;
            this._isReadOnly = isReadOnly;
            this._palettes = palettes;
            this._emptyCyclePublisher = emptyCyclePublisher;
            this._mergedAxisUpdater = mergedAxisUpdater;
            this._specimen = specimen;
            this._isAcquisitionPipelineConfigurator = isAcquisitionPipelineConfigurator;

            var businessData = this._targetGroup.BusinessPhasedArrayConventionalGroup;
            this.IsModificationByContext = this._targetGroup.TimeCorrectedGainIsModificationByContext;

            // UI validation values
            var isRemoveSelectedAvailableValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>().Reset()
                                                     .SetValue(() => !this._isReadOnly && this._isRemoveSelectedAvailable, _ => { })
                                                     .BuildResult("IsRemoveSelectedAvailable_Value");
            // The remove availability value has a no-op setter, so it changes only through the
            // fields read by its getter.
            this.IsRemoveSelectedAvailable = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                                                                .SetSourceValue(isRemoveSelectedAvailableValue)
                                                                .SetReadOnly(true)
                                                                .BuildResult("IsRemoveSelectedAvailable_Property");

            // Unlike the remove value, this one writes back into _isAddPointAvailable, so
            // assigning it later updates the flag and notifies listeners.
            this._isAddPointAvailableValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>().Reset()
                                                 .SetValue(() => !this._isReadOnly && this._isAddPointAvailable, v => this._isAddPointAvailable = v)
                                                 .BuildResult("IsAddPointAvailable_Value");
            this.IsAddPointAvailable = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                                                          .SetSourceValue(this._isAddPointAvailableValue)
                                                          .SetReadOnly(true)
                                                          .BuildResult("IsAddPointAvailable_Property");

            this._isAcceptCalibrationAvailableValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>().Reset()
                                                          .SetValue(false)
                                                          .BuildResult("IsAcceptCalibrationAvailable_Value");
            this.IsAcceptCalibrationAvailable = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                                                                   .SetSourceValue(this._isAcceptCalibrationAvailableValue)
                                                                   .SetReadOnly(true)
                                                                   .BuildResult("IsAcceptCalibrationAvailable_Property");

            // The callback uses a null-conditional because _referenceAmplitudeTolerance is
            // assigned a few lines later.
            var isCalibratedValue = businessData.CalibrationState.TimeCorrectedGainCalibrated;
            this.IsCalibrated = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                .SetSourceValue(isCalibratedValue)
                .SetValueChangedCallback(
                    () =>
                        {
                            ((SimpleValueProperty<double>)this._referenceAmplitudeTolerance)?.NotifyIsReadonlyPropertyChanged();
                        })
                .SetReadOnly(true)
                .BuildResult("IsCalibrated");

            // Sync with ReferenceAmplitude
            this._targetGroup.AmplitudeSettings.ReferenceAmplitude.PropertyChanged += this.OnReferenceAmplitudeChanged;

            // Each total gain change recomputes the subprocess base gain and clears the envelopes;
            // Leave removes this handler.
            this._targetGroup.TotalGain.PropertyChanged += this.OnGainPropertyChanged;

            //Sync with Tolerance
            this._referenceAmplitudeTolerance = this.CreateReferenceAmplitudeToleranceProperty();

            var formationSettings = this._targetGroup.FormationSettings;
            var contexts = formationSettings.Contexts.Value;
            // The initially selected context becomes InitialContextId and the source for the
            // calibration context selector.
            var selectedContextId = contexts.ContextSelector.Contexts.Value.ID;
            this.InitialContextId = (int)selectedContextId;
            this._contextSelector = new CalibrationContextSelector(contexts.ContextSelector, this._businessPipelineConfigurator, this._targetGroup.ID, false);
            this._contextSelector.CanUpdateSource = isEditableContextSelector;
            this._contextSelector.SelectedContextID.PropertyChanged += this.OnSelectedContextIdPropertyChanged;

            // Initialize Gates
            this._tcgSection = new TcgSection(contexts);
            this._tcgSectionEditor = new TcgSectionEditor(this._targetGroup, this._tcgSection);
            
            if (isNeedUpdateGate)
            {
                IObservableReadOnlyList<IGate> gates = formationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector().AvailableValues;
                // First throws if no available gate has ID 1.
                this._gateA = gates.First((gate) => gate.ID == 1); // 1 -> GateA
                this._configurationGatePositionsAccessor = new ConfigurationGatePositionsAccessor(this._calibrationAcquisitionController.DataLock);
                this._configurationGatePositionsAccessor.AddGate(this._gateA);

                // Default values are applied before the properties are exposed and before the
                // median is computed, so the first median already reflects them.
                this.SetCalibrationGateDefaultValues(isManual, this._gateA);

                // Create the gate values
                this.GateAConfigurationType = this._gateA.ConfigurationType;
                this.GateAStart = this._gateA.Start;
                this.GateAWidth = this._gateA.Width;
                this.GateAThreshold = this._gateA.Threshold;
                // COMPUTE MEDIAN AS WE DO NOT AUTO UPDATE IT TO AVOID USELESS CALCULATIONS
                this.UpdateGateAMedian();

                // Only value changes of start and width recompute the median; changes of the
                // configuration type do not.
                this.GateAStart.PropertyChanged += this.OnGateAPropertyChanged;
                this.GateAWidth.PropertyChanged += this.OnGateAPropertyChanged;
            }

            this._isPositionGateSynchroOnGateI = isPositionGateSynchro;
            this._isAScanSynchroOnGateI = isAScanSynchro;
            
            if (readingConfiguratorFactory != null)  // Null in tests only
            {
                this._readingsConfigurator = readingConfiguratorFactory.CreateCalibrationReadingConfigurator(this._targetGroup);
                this._calibrationReadingSetter = new CalibrationReadingSetter(this._readingsConfigurator, new List<ReadingType>(ReadingTypes));
            }

            // Read-only calibrations configure no pipeline, so nothing writes acquisition data for
            // them.
            if (!this._isReadOnly)
            {
                this.ConfigurePipeline(isManual);
            }

            // Only the first capability set is used, both here and in every limit check.
            this._businessTimeCorrectedGainFactory = this._businessTimeCorrectedGain.CreateFactory(this._businessTimeCorrectedGain.Caps[0]);
            this.InitializeBusinessCurveEditors();

            // The correction type falls back to HalfPath when the group has none and is read-only
            // here; it feeds the position converter built next.
            var ultrasoundCorrectionTypeValueBuilder = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<UltrasoundCorrectionType>(DiagnosticSingleton.HandlePropertyLogging);
            this._ultrasoundCorrectionTypeValue = ultrasoundCorrectionTypeValueBuilder
                               .SetValue(
                                   () => this._targetGroup.UltrasoundCorrectionType?.Value ?? UltrasoundCorrectionType.HalfPath,
                                   false)
                               .SetAvailableItemsExternal(
                                   new LocalObservableList<UltrasoundCorrectionType>(
                                       this._targetGroup.UltrasoundCorrectionType.AvailableValues))
                               .SetReadOnly(true)
                               .BuildResult();

            // Must precede UpdateModelCurves, which hands the position converter to every model
            // curve.
            this.InitializeUnitConverter();
            // Passing true builds a curve for every context, creating _curvesList from scratch.
            this.UpdateModelCurves(true);
            this.ClearLastAddedPointByContextRange();

            if (!this._isReadOnly)
            {
                // Runs after the model curves exist because it compares their point counts.
                this.UpdateIsModificationByContext();
                if (isManual)
                {
                    // In manual mode gate A is immediately centered on the selected point of the
                    // displayed curve.
                    this.UpdateGateDisplacement(this._curveData.CurrentSelection);
                }
            }

            // The subprocess starts with the curves of the freshly created or loaded business
            // editors, keyed by context ID.
            var businessCurveDictionary = this._businessCurveEditors.ToDictionary(
                c => c.Key,
                c => c.Value.Curve);
            this.BeginTimeCorrectedGainCalibration(businessCalibration, businessCurveDictionary);

            this._isInitialized = true;

            if (isNeedLayout)
            {
                this._layoutDisplayed = this.CreateLayout();
            }
        }

        #endregion

        /// <summary>
        /// Sets the starting tolerance to 5 percent, clipped to the current maximum, and returns a
        /// property that reads and writes the backing field through the same clipping setter.
        /// Example: reference amplitude 80 in a 0 to 100 range gives a maximum of 20, so 5 stays 5.
        /// </summary>
        private SimpleNumericProperty<double> CreateReferenceAmplitudeToleranceProperty()
        {
            this.SetReferenceAmplitudeToleranceValue(5);

            var unitParameters = new UnitParameters<double>(
                unit: UnitType.Percent,
                increments: new[] { 0.1, 1, 10 },
                defaultIncrement: 1,
                decimalDigits: 0);
            return new SimpleNumericProperty<double>(
                getValue: () => this._referenceAmplitudeToleranceValue,
                setValue: this.SetReferenceAmplitudeToleranceValue,
                getMinimum: () => ReferenceAmplitudeToleranceMinimumValue,
                getMaximum: this.CalculateToleranceMaximum,
                isReadonly: () => this.IsCalibrated.Value,
                unitParameters: unitParameters);
        }

        /// <summary>
        /// Rounds first, then clips. Example: value 25.4, resolution 1 and maximum 20 rounds to 25,
        /// then clips to 20; a negative value clips to 0.
        /// </summary>
        private void SetReferenceAmplitudeToleranceValue(double value)
        {
            var resolution = this._targetGroup.BusinessPhasedArrayConventionalGroup.ReferenceAmplitude.Resolution;
            var toleranceMaximum = this.CalculateToleranceMaximum();
            this._referenceAmplitudeToleranceValue = (value.RoundToResolution(resolution)).Clip(ReferenceAmplitudeToleranceMinimumValue, toleranceMaximum);
        }

        /// <summary>
        /// Threshold is always reset. Manual mode only switches gate A to true depth; automatic
        /// mode switches to sound path and places the gate at the default millimeter start and
        /// width converted to the current distance unit.
        /// </summary>
        private void SetCalibrationGateDefaultValues(bool isManual, IGate gateA)
        {
            CalibrationUtils.SetThresholdToDefaultValue(this._gateA.Threshold);

            if (isManual)
            {
                // Manual calibration is only using the starting point for dot
                // display, and corrects its size later
                gateA.ConfigurationType.Value = GateConfigurationType.TrueDepth;
            }
            else
            {
                gateA.ConfigurationType.Value = GateConfigurationType.SoundPath;
                gateA.Start.Value = DefaultValues.AutoTcgGateAStartInMillimeter
                    .Convert(UnitType.Millimeter, Units.Instance.DistanceUnitType.Value);
                gateA.Width.Value = DefaultValues.AutoTcgGateAWidthInMillimeter
                    .Convert(UnitType.Millimeter, Units.Instance.DistanceUnitType.Value);
            }
        }

        /// <summary>
        /// Sets up the optional gate-I synchronization. Unless an acquisition configurator owns the
        /// pipeline, it then registers three data paths on the acquisition controller: a
        /// multi-context gate A peak position envelope, a single-context gate-I C-scan, and, in
        /// automatic mode only, a multi-context gate A peak amplitude envelope.
        /// </summary>
        private void ConfigurePipeline(bool isManual)
        {
            this.AddGateSynchronizationPipelineConfigurationIfRequired();

            if (!this._isAcquisitionPipelineConfigurator)
            {

                var contextIds = this._targetGroup.InternalContexts
                                     .Select(c => c.ID)
                                     .ToArray();

                // Create the slice by depth pipeline for envelope.
                var configurationKey = PipelineConfigurationKey.Create(PipelineId.MultiContextGateEnvelopeCscanView, this._targetGroup.ID, (uint)GateID.A);
                // Keyed by group and gate A, which keeps it separate from the amplitude envelope
                // registered in automatic mode under the group-only key.
                var multiContextCScan = this._businessPipelineConfigurator.MultiContextEnvelopeCScanData[configurationKey];
                // The envelope of the gate A peak positions across all contexts of the group. Its
                // accessor becomes the second envelope source, the positions of the added points.
                multiContextCScan.SetDataType(DataType.Position, EchoType.Radius);
                multiContextCScan.SetSourceGate(GateID.A);
                multiContextCScan.SetGateEventType(GateEventType.Peak);
                multiContextCScan.SetContexts(contextIds);
                multiContextCScan.SetAScanSynchronization(this._targetGroup.AScanSynchronization.Value);
                var accessor = multiContextCScan.RegisterCycleDataHandler(this._calibrationAcquisitionController.WriteData);
                this._calibrationAcquisitionController.SetSecondEnvelopeGroupDataAccessor(accessor);

                // Create the slice by depth pipeline for I signal.
                var cScanData = this._businessPipelineConfigurator.SingleContextCScanData[PipelineId.GateIEnvelopeCscanView, this._targetGroup.ID];
                // The C-scan source is the context of the calibration selector at the time of
                // configuration.
                cScanData.SetContextSource(this._contextSelector.Contexts.Value.ID);

                if (isManual)
                {
                    cScanData.SetContextSourceNormal(this._targetGroup.FormationSettings.Contexts.Value.ContextSelector.Contexts.Value.ID);
                }
                else
                {
                    // Automatic mode follows the context whose gate A amplitude is the largest,
                    // instead of a fixed normal context.
                    cScanData.SetAmplitudeContextTracking(GateID.A, SourceCondition.Maximum);

                    var configKey = PipelineConfigurationKey.Create(PipelineId.MultiContextGateEnvelopeCscanView, this._targetGroup.ID);
                    var multiContext = this._businessPipelineConfigurator.MultiContextEnvelopeCScanData[configKey];
                    multiContext.SetDataType(DataType.Amplitude);
                    multiContext.SetSourceGate(GateID.A);
                    multiContext.SetGateEventType(GateEventType.Peak);
                    multiContext.SetContexts(contextIds);
                    multiContext.SetAScanSynchronization(this._targetGroup.AScanSynchronization.Value);
                    var groupDataAccessor = multiContext.RegisterCycleDataHandler(this._calibrationAcquisitionController.WriteData);
                    // This amplitude envelope becomes the first envelope source, which
                    // GrabEnvelope reads in TryAddPointUsingEnvelope.
                    this._calibrationAcquisitionController.SetFirstEnvelopeGroupDataAccessor(groupDataAccessor);
                }

                // Registered in both modes, after the mode-specific setup.
                var cscanAccessor = cScanData.RegisterCycleDataHandler(this._calibrationAcquisitionController.WriteData);
                this._calibrationAcquisitionController.SetCScanGroupDataAccessor(cscanAccessor);
            }
        }

        private void AddGateSynchronizationPipelineConfigurationIfRequired()
        {
            if (this._isPositionGateSynchroOnGateI && !this._isAScanSynchroOnGateI)
            {
                if (this._isAcquisitionPipelineConfigurator)
                {
                    this._businessPipelineConfigurator.ClearReadOnlyFlags();
                }
                if (this._calibrationAcquisitionController != null)
                {
                    var gateWindowConfigurator = this._businessPipelineConfigurator.GateWindows[PipelineId.GateIEnvelopeCscanView, this._targetGroup.ID];
                    // Gate ID 1 is gate A, as at gate selection in the constructor.
                    gateWindowConfigurator.SwapGateIds(new ushort[] { 1 });
                    gateWindowConfigurator.SetUltrasoundCorrectionType(UltrasoundPositionCorrectionType.SoundPathTime);
                    var groupDataAccessor = gateWindowConfigurator.RegisterCycleDataHandler(this._calibrationAcquisitionController.WriteData);
                    this._calibrationAcquisitionController.SetGateSynchronizationGroupDataAccessor(groupDataAccessor);
                }
                if(this._isAcquisitionPipelineConfigurator)
                {
                    this._businessPipelineConfigurator.ApplyConfiguration();
                }
            }
        }

        /// <summary>
        /// Removes the gate-I window configuration for this group. The clear and apply bracket runs
        /// only when a configuration was already applied, so an unapplied configuration is just
        /// edited.
        /// </summary>
        private void RemoveGateSynchronizationPipelineConfiguration()
        {
            var isConfigurationApplied = this._businessPipelineConfigurator.IsConfigurationApplied;
            if (isConfigurationApplied)
            {
                this._businessPipelineConfigurator.ClearReadOnlyFlags();
            }
            var configurationKey = PipelineConfigurationKey.Create(PipelineId.GateIEnvelopeCscanView, this._targetGroup.ID);
            this._businessPipelineConfigurator.GateWindows.Remove(configurationKey);
            if (isConfigurationApplied)
            {
                this._businessPipelineConfigurator.ApplyConfiguration();
            }
        }

        /// <summary>
        /// SoundPath maps to HalfPath; every other type, and a missing gate A, maps to TrueDepth.
        /// </summary>
        private UltrasoundCorrectionType GetGateAUltrasoundCorrectionType()
        {
            return this._gateA?.ConfigurationType.Value == GateConfigurationType.SoundPath
                ? UltrasoundCorrectionType.HalfPath
                : UltrasoundCorrectionType.TrueDepth;
        }

        /// <summary>
        /// Both converters start from the refracted angle of context 0; a context change later
        /// overwrites their Angle. The position converter works in seconds with full path, while
        /// the gate converter works in the current distance unit with half path and true-depth
        /// angle correction.
        /// </summary>
        private void InitializeUnitConverter()
        {
            var refractedAngle = this._targetGroup.BusinessPhasedArrayConventionalGroup.Contexts[0].BeamPositioning.RefractedAngle;
            var totalVelocityValue = this._targetGroup.BusinessPhasedArrayConventionalGroup.Velocity.TotalVelocity;
            this._trueDepthToSoundPathConverter = null;

            if (this._gateA != null)
            {
                var correctionType = this.GetGateAUltrasoundCorrectionType();
                // The gate correction type is captured once here, so a later change of gate A's
                // configuration type does not reach this converter.
                var correctionTypeValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<UltrasoundCorrectionType>().SetValue(correctionType).BuildResult();
                this._trueDepthToSoundPathConverter = new ModelUltrasoundUnitConverter(
                    correctionTypeValue,
                    totalVelocityValue,
                    Units.Instance.DistanceUnitType.Value,
                    PathCorrectionType.Half,
                    AngleCorrectionType.TrueDepth,
                    refractedAngle);
            }

            this._positionModelToBusinessConverter = new ModelUltrasoundUnitConverter(
                this._ultrasoundCorrectionTypeValue,
                totalVelocityValue,
                UnitType.Second,
                PathCorrectionType.Full,
                AngleCorrectionType.None,
                refractedAngle);
        }

        /// <summary>
        /// Starts a new business subprocess with the given curves, the group, all its context IDs
        /// and the synchronization flag. Then binds the gain offset and base gain properties to its
        /// TCG and base gain values, building them on the first call and rebinding them afterwards.
        /// </summary>
        private void BeginTimeCorrectedGainCalibration(ICalibrationService businessCalibration,
            IReadOnlyDictionary<uint, IReadOnlySizingCurve> businessCurveDictionary)
        {
            var caps = this._businessTimeCorrectedGain.Caps[0];
            this._subProcessBusinessCalibration = businessCalibration
                .BeginTimeCorrectedGainCalibration(
                    caps,
                    this._targetGroup.BusinessPhasedArrayConventionalGroup,
                    this._targetGroup.FormationSettings.Contexts.Value.ExtractIds(),
                    this._isPositionGateSynchroOnGateI,
                    businessCurveDictionary,
                    SpecimenAttenuationFactor);

            var numericBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);
            // Both gain properties share these predefined increments and the builder's
            // notification lock.
            var predefined = new PredefinedStrategy<double>(new[] { 0.1, 0.5, 1.0, 2.0, 6.0 }, numericBuilder.NotificationLock);

            if (this._gainOffset == null)
            {
                this._gainOffset = numericBuilder.Reset()
                .SetUnit(UnitType.Decibel)
                .SetSourceValue(this._subProcessBusinessCalibration.TCGGain)
                .SetIncrementPreDefined(predefined)
                .SetDecimalDigits(1)
                .BuildResult(nameof(this.GainOffset));

                this._gainOffset.UpdateDebugInformation(this.GetType().FullName, "BeginTimeCorrectedGainCalibration");
                this._gainOffset.IncrementsChoice.Value = 1;
            }
            else
            {
                // On restart the existing property is kept, so UI bindings survive, and only its
                // bound value moves to the new subprocess.
                this._gainOffset.BoundedValue = this._subProcessBusinessCalibration.TCGGain;
            }

            if (this._gain == null)
            {
                this._gain = numericBuilder.Reset()
                    .SetUnit(UnitType.Decibel)
                    .SetSourceValue(this._subProcessBusinessCalibration.BaseGain)
                    .SetIncrementPreDefined(predefined)
                    .SetDecimalDigits(1)
                    .BuildResult("Gain");

                this._gain.UpdateDebugInformation(this.GetType().FullName, "BeginTimeCorrectedGainCalibration");
                this._gain.IncrementsChoice.Value = 1;
            }
            else
            {
                this._gain.BoundedValue = this._subProcessBusinessCalibration.BaseGain;
            }
        }

        /// <summary>
        /// Only Value changes matter. Base gain is total gain minus TCG gain; for example, a total
        /// of 40 dB with a TCG gain of 12 dB gives a base gain of 28 dB. Envelope data is then
        /// cleared.
        /// </summary>
        private void OnGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
            {
                return;
            }

            if (!this._isReadOnly)
            {
                this._subProcessBusinessCalibration.BaseGain.Value = this._targetGroup.TotalGain.Value - this._subProcessBusinessCalibration.TCGGain.Value;

                // Set current envelope data as outdated
                this.ClearEnvelope();
            }
        }

        /// <summary>
        /// Flags the group when any context curve has a different point count from the first one.
        /// Example: counts 3, 3 and 4 give true. An empty list gives a reference of -1, but Any
        /// finds no curve, so the result is false.
        /// </summary>
        private void UpdateIsModificationByContext()
        {
            int? refPointCount = this._curvesList.Any() ? this._curvesList.First().Points.Count : -1;
            bool pointCountAreDifferent = this._curvesList.Any(x => x.Points.Count != refPointCount);
            this._targetGroup.IsSizingModificationByContext = pointCountAreDifferent;
        }

        /// <summary>
        /// An uncalibrated group starts from default curves; a calibrated one reloads the curves
        /// stored in its business contexts.
        /// </summary>
        private void InitializeBusinessCurveEditors()
        {
            if (!this.IsCalibrated.Value)
            {
                this.CreateNewBusinessEditors();
            }
            else
            {
                this.UpdateBusinessCurveEditorsFromBusinessContexts();
            }
        }

        /// <summary>
        /// Replaces the dictionary with one default curve editor per business context, keyed by
        /// context ID.
        /// </summary>
        private void CreateNewBusinessEditors()
        {
            this._businessCurveEditors = new Dictionary<uint, ITimeCorrectedGainCurveEditor>();
            foreach (var context in this._targetGroup.BusinessPhasedArrayConventionalGroup.Contexts)
            {
                var businessDefaultCurve = this._businessTimeCorrectedGainFactory.CreateDefaultCurve(this._isPositionGateSynchroOnGateI);
                var curveEditor = this._businessTimeCorrectedGainFactory.CreateEditor(businessDefaultCurve, this._targetGroup.ID, context.ID, SpecimenAttenuationFactor);                
                this._businessCurveEditors.Add(context.ID, curveEditor);
            }
        }

        private void UpdateBusinessCurveEditorsFromBusinessContexts()
        {
            this._businessCurveEditors = this._businessTimeCorrectedGainFactory.CreateEditors(this._targetGroup.BusinessPhasedArrayConventionalGroup.Contexts, this._targetGroup.ID, SpecimenAttenuationFactor);
        }

        /// <summary>
        /// Rebuilds the editors only for the given contexts, dropping all others, from the
        /// subprocess's current result curves. It then sends exactly those curves back to the
        /// subprocess. The current result must contain a curve for every given context ID, or the
        /// indexer throws.
        /// </summary>
        private void SynchronizeBusinessCurveEditorsWithSubProcessCalibrationCurves(IReadOnlyList<IContext> contexts)
        {
            if (this._businessCurveEditors == null)
            {
                this._businessCurveEditors = new Dictionary<uint, ITimeCorrectedGainCurveEditor>();
            }
            else
            {
                this._businessCurveEditors.Clear();
            }

            foreach (var context in contexts)
            {
                var curveEditor = this._businessTimeCorrectedGainFactory.CreateEditor(this._subProcessBusinessCalibration.CurrentResult.Value.Curves[context.ID], this._targetGroup.ID, context.ID, SpecimenAttenuationFactor);                
                this._businessCurveEditors.Add(context.ID, curveEditor);
            }

            var curveDictionary = this._businessCurveEditors.ToDictionary(c => c.Key, c => c.Value.Curve);
            this._subProcessBusinessCalibration.SetCurves(curveDictionary);
        }

        /// <summary>
        /// True rebuilds a list with one empty slot per context and fills every slot. False
        /// refreshes only the contexts returned by GetContextIds, using each ID as an index into
        /// the business contexts.
        /// </summary>
        private void UpdateModelCurves(bool isInitOrReset)
        {
            List<IContext> updatedContextsCurves;
            if (isInitOrReset)
            {
                updatedContextsCurves = this._targetGroup.BusinessPhasedArrayConventionalGroup.Contexts.ToList();
                this._curvesList = new List<TcgEditor>(new TcgEditor[updatedContextsCurves.Count]);
            }
            else
            {
                updatedContextsCurves = this.GetContextIds()?.Select(contextId => this._targetGroup.BusinessPhasedArrayConventionalGroup.Contexts[(int)contextId])
                                                .ToList();
            }

            if (updatedContextsCurves == null)
            {
                return;
            }
            this.UpdateModelCurves(updatedContextsCurves);
        }

        /// <summary>
        /// Replaces the model curve of each given context with a new editor over its business curve
        /// editor, sized to that curve's point count. Notifications are moved off the old displayed
        /// curve before it is replaced and attached to the new one after.
        /// </summary>
        private void UpdateModelCurves(IReadOnlyList<IContext> contexts)
        {
            foreach (var context in contexts)
            {
                var curveEditor = this._businessCurveEditors[context.ID];
                var curve = new TcgEditor(curveEditor.Curve.Points.Count);
                curve.InitializeContextSource(curveEditor, this._positionModelToBusinessConverter.UltrasoundUnitConverter);
                this._curvesList[(int)context.ID] = curve;
            }

            this.RemoveCurveDataNotifications();
            this.UpdateCurveData();
            this.AddCurveDataNotifications();
        }

        /// <summary>
        /// The range bounds are VPA values for linear formations and angles otherwise. Averaging
        /// changes the shared converter angle per context, so the original angle is restored before
        /// the point is stored.
        /// </summary>
        private void AddLastAddedPointByContextRange(IReadOnlyList<uint> contextIndexes, IReadOnlyList<int> insertionIndexes)
        {
            var posMin = this.IsLinearFormation() ? this._tcgSection.FirstContextVpa : this._tcgSection.FirstContextAngle;
            var posMax = this.IsLinearFormation() ? this._tcgSection.LastContextVpa : this._tcgSection.LastContextAngle;
            var initialAngle = this._positionModelToBusinessConverter.UltrasoundUnitConverter.Angle;
            var averagePosition = this.GetAveragePosition(contextIndexes, insertionIndexes);
            this._positionModelToBusinessConverter.UltrasoundUnitConverter.Angle = initialAngle;

            this._lastContextAveragePoints.Add(new TcgAveragePoint(posMin, posMax, averagePosition));
        }

        private bool IsLinearFormation()
        {
            return this._targetGroup.FormationSettings.Type.Value.IsLinear();
        }

        /// <summary>
        /// Averages the positions of the newly inserted points, one per entry pair of context index
        /// and insertion index. Null or mismatched lists give 0. Entries out of range are skipped,
        /// but the sum is still divided by the full entry count. Example: positions 10 and 12 for
        /// two entries give 11.
        /// </summary>
        private double GetAveragePosition(IReadOnlyList<uint> contextIndexes, IReadOnlyList<int> insertionIndexes)
        {
            double position = 0;

            if (contextIndexes == null || insertionIndexes == null)
            {
                return position;
            }

            if (contextIndexes.Count != insertionIndexes.Count)
            {
                return position;
            }

            int contextCount = contextIndexes.Count;
            int availableContextCount = this._curvesList.Count;
            for (int i = 0; i < contextCount; i++)
            {
                int rowIndex = (int)contextIndexes[i];
                if (rowIndex < 0 || rowIndex >= availableContextCount)
                {
                    continue;
                }

                var curve = this._curvesList[rowIndex];
                int columnIndex = insertionIndexes[i];
                if (columnIndex < 0 || columnIndex >= curve.InternalPointsList.Count)
                {
                    continue;
                }

                var editingPoint = curve.InternalPointsList[columnIndex];
                double positionInAngle = this.GetPositionByAngle(editingPoint.Position, rowIndex);
                position += positionInAngle;
            }
            return position / contextCount;
        }

        /// <summary>
        /// Sets the shared position converter to the context's refracted angle before reading the
        /// value; the caller restores the angle afterwards.
        /// </summary>
        private double GetPositionByAngle(IValueProperty<double> position, int contextId)
        {
            double refractedAngle = this._targetGroup.BusinessPhasedArrayConventionalGroup.Contexts[contextId].BeamPositioning.RefractedAngle;
            this._positionModelToBusinessConverter.UltrasoundUnitConverter.Angle = refractedAngle;
            return position.Value;
        }

        private void ClearLastAddedPointByContextRange()
        {
            this._lastContextAveragePoints.Clear();
        }

        /// <summary>
        /// Point property handlers are attached in both modes, while collection and selection
        /// handlers are attached only in manual mode. Every call must be balanced by
        /// RemoveCurveDataNotifications on the same _curveData, or handlers accumulate.
        /// </summary>
        private void AddCurveDataNotifications()
        {
            foreach (var point in this._curveData.InternalPointsList)
            {
                point.PointPropertiesChanged += this.OnPointPropertyChanged;
            }

            if (this._isManual)
            {
                ((INotifyCollectionChanged)this._curveData.Points).CollectionChanged += this.OnCurveDataCollectionChanged;
                this._curveData.CurrentSelectionChanged += this.OnCurrentPointChanged;
            }
        }

        /// <summary>
        /// Detaches in reverse order of attachment; the null check covers the first build, when
        /// there is no displayed curve yet.
        /// </summary>
        private void RemoveCurveDataNotifications()
        {
            if (this._curveData == null)
            {
                return;
            }

            if (this._isManual)
            {
                this._curveData.CurrentSelectionChanged -= this.OnCurrentPointChanged;
                ((INotifyCollectionChanged)this._curveData.Points).CollectionChanged -= this.OnCurveDataCollectionChanged;
            }

            foreach (var point in this._curveData.InternalPointsList)
            {
                point.PointPropertiesChanged -= this.OnPointPropertyChanged;
            }
        }

        // Manual
        private void OnCurrentPointChanged()
        {
            // Selection changes happen only in manual mode. They mirror the selected index to the
            // context curve and move gate A onto the new point.
            this.SetCurrentPointInContextCurve();
            this.UpdateGateDisplacement(this._curveData.CurrentSelection);
        }

        /// <summary>
        /// Copies the displayed curve's selection index to the selected context's own
        /// TimeCorrectedGainCurve. Without a selection it selects the first point, which is null on
        /// an empty curve.
        /// </summary>
        private void SetCurrentPointInContextCurve()
        {
            if (this._contextSelector.Contexts.Value.TimeCorrectedGainCurve.Points.Count != this._curveData.Points.Count)
            {
                return; //it necessary if the number of points in the calibration curve and in the context curves are different
            }
            var timeCorrectedGain = this._contextSelector.Contexts.Value.TimeCorrectedGainCurve;
            var currentSelectedPointIndex = this._curveData.Points.ToList().IndexOf(this._curveData.CurrentSelection);
            if (currentSelectedPointIndex == -1)
            {
                var firstPoint = this._contextSelector.Contexts.Value.TimeCorrectedGainCurve.Points.FirstOrDefault();
                timeCorrectedGain.CurrentSelection = firstPoint;
            }
            else
            {
                var point = this._contextSelector.Contexts.Value.TimeCorrectedGainCurve.Points[currentSelectedPointIndex];
                timeCorrectedGain.CurrentSelection = point;
            }
        }

        /// <summary>
        ///     Updates the gate displacement.
        /// </summary>
        /// <param name="point">The point.</param>
        protected virtual void UpdateGateDisplacement(ISizingPointEditor point)
        {
            // A null selection leaves gate A where it is.
            if (point == null)
            {
                return;
            }

            // The gate is centered on the point. Example: a point at 20 mm with a 4 mm default
            // width and no offset starts at 18 mm, before conversion to sound path.
            var defaultGateWidth = DefaultValues.ManualCalibrationGateAWidthInMillimeter.Convert(UnitType.Millimeter, Units.Instance.DistanceUnitType.Value);
            var synchronizedPositionOffset = this.GetSynchronizedPositionOffset();

            this._gateA.Start.Value = this._trueDepthToSoundPathConverter.UltrasoundUnitConverter.Convert(point.Position.Value - defaultGateWidth / 2 + synchronizedPositionOffset);
            this._gateA.Width.Value = this._trueDepthToSoundPathConverter.UltrasoundUnitConverter.Convert(defaultGateWidth);
        }

        /// <summary>
        /// Keeps point handlers in step with the displayed curve's collection and refreshes add
        /// availability first. Only Add and Remove actions are handled; any other action throws
        /// NotImplementedException after the availability update.
        /// </summary>
        [SuppressMessage(
            "csharpsquid", "S3376:AttributeArgumentShouldBeTypeof",
            Justification = "Unhandled case, ignored")]
        private void OnCurveDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this._isAddPointAvailableValue.Value = this.CanAddPoint();
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    ((TcgPointEditor)item).PointPropertiesChanged -= this.OnPointPropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    ((TcgPointEditor)item).PointPropertiesChanged += this.OnPointPropertyChanged;
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Availability is decided by the business editor of the selected context.
        /// </summary>
        private bool CanAddPoint()
        {
            return !this._isReadOnly && this._businessCurveEditors[this._contextSelector.Contexts.Value.ID].CanAddPoint();
        }

        /// <summary>
        /// Reacts to edits of a displayed point. When contexts are edited separately, a change only
        /// enables Accept and re-sorts on position changes. Otherwise value, position and deletion
        /// flags are copied to the same index in every context curve, and any other property name
        /// throws. Both paths then apply the current result and resync the selection.
        /// </summary>
        [SuppressMessage(
            "csharpsquid", "S3376:AttributeArgumentShouldBeTypeof",
            Justification = "Unhandled case, ignored")]
        internal void OnPointPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var changedPoint = sender as ISizingPointEditor;
            if (changedPoint == null)
            {
                return;
            }

            // Get the context bound to calculate the gain
            if (this.IsModificationByContext.Value)
            {
                this._isAcceptCalibrationAvailableValue.Value = true;
                if(string.Equals(e.PropertyName, nameof(TcgPointEditor.Position)))
                {
                    // Handlers are detached while the curve is re-ordered and attached again
                    // afterwards, so nothing raised during the re-sort is handled here.
                    this.RemoveCurveDataNotifications();
                    this._curveData.UpdateOrder();
                    this.AddCurveDataNotifications();
                }
            }
            else
            {
                switch (e.PropertyName)
                {
                    case nameof(TcgPointEditor.Value):
                        this._isAcceptCalibrationAvailableValue.Value = true;
                        this.UpdateGain(changedPoint);
                        break;
                    case nameof(TcgPointEditor.Position):
                        this._isAcceptCalibrationAvailableValue.Value = true;
                        this.UpdatePosition(changedPoint);
                        this.UpdateGateDisplacement(this._curveData.CurrentSelection);
                        break;
                    case nameof(TcgPointEditor.IsSelectedForDeletion):
                        this.UpdateIsSelectedForDeletion(changedPoint);
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            this._subProcessBusinessCalibration.CurrentResult.Value.Apply();
            this.SetCurrentPointInContextCurve();
        }

        /// <summary>
        /// Uses the index of the changed point in the displayed curve and writes its gain at that
        /// index in every curve, including the displayed one, selecting that point as it goes.
        /// </summary>
        private void UpdateGain(ISizingPointEditor changedPoint)
        {
            var curveData = this._curveData;
            var currentSelectionIndex = curveData.Points.ToList().IndexOf(changedPoint);
            var gainValue = changedPoint.Value.Value;
            foreach (var curve in this._curvesList)
            {
                if (currentSelectionIndex >= curve.Points.Count)    // Normal if points are conflicted
                {
                    continue;
                }

                curve.CurrentSelection = curve.Points[currentSelectionIndex];
                curve.Points[currentSelectionIndex].Value.Value = gainValue;
            }
        }

        /// <summary>
        /// Copies the new position to the same index in every other curve, then re-orders every
        /// curve. Because sorting can move points, the displayed curve is looked up again by the
        /// selected context ID and CurveDataChanged is raised. Handlers are detached for the whole
        /// step.
        /// </summary>
        private void UpdatePosition(ISizingPointEditor changedPoint)
        {
            var curveData = this._curveData;
            var currentSelectionIndex = curveData.Points.ToList().IndexOf(changedPoint);
            var positionValue = changedPoint.Position.Value;

            this.RemoveCurveDataNotifications();
            foreach (var curve in this._curvesList)
            {
                if (!ReferenceEquals(curve, curveData) && currentSelectionIndex < curve.Points.Count) //Points that have been moved are updated only by their row
                {
                    curve.CurrentSelection = curve.Points[currentSelectionIndex];
                    curve.Points[currentSelectionIndex].Position.Value = positionValue;
                }
                curve.UpdateOrder();
            }

            // ElementAt on the selected ID relies on _curvesList being indexed by context ID.
            var selectedContext = this._curvesList.ElementAt(this._contextSelector.SelectedContextID.Value);

            // Moving a point may lead to a sort, so we notify that changed curve should be updated later
            this._curveData = selectedContext;

            this.CurveDataChanged?.Invoke(this, EventArgs.Empty);

            this.AddCurveDataNotifications();
        }

        /// <summary>
        /// Copies the deletion flag to the same index in every curve that has that many points.
        /// </summary>
        [SuppressMessage(
            "csharpsquid", "S3376:AttributeArgumentShouldBeTypeof",
            Justification = "Unhandled case, ignored")]
        private void UpdateIsSelectedForDeletion(ISizingPointEditor changedPoint)
        {
            var curveData = this._curveData;
            var currentSelectionIndex = curveData.Points.ToList().IndexOf(changedPoint);
            var pointIsSelectedForDeletion = changedPoint.IsSelectedForDeletion.Value;
            foreach (var curve in this._curvesList)
            {
                if (currentSelectionIndex >= curve.Points.Count)    // Normal if points are conflicted
                {
                    continue;
                }

                curve.Points[currentSelectionIndex].IsSelectedForDeletion.Value = pointIsSelectedForDeletion;
            }
        }

        /// <summary>
        /// On a context switch both converters take the new context angle before the displayed
        /// curve changes. Handlers move to the new curve. Gate A follows the selected point only in
        /// manual mode and not for sectorial formations.
        /// </summary>
        [SuppressMessage(
            "csharpsquid", "S3376:AttributeArgumentShouldBeTypeof",
            Justification = "Unhandled case, ignored")]
        private void OnSelectedContextIdPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RemoveCurveDataNotifications();
            this._positionModelToBusinessConverter.UltrasoundUnitConverter.Angle = this._contextSelector.CurrentContextAngle.Value;
            if (this._trueDepthToSoundPathConverter != null)
            {
                this._trueDepthToSoundPathConverter.UltrasoundUnitConverter.Angle = this._contextSelector.CurrentContextAngle.Value;
            }
            // Move to other curve, related to the context that was selected by the user
            this.UpdateCurveData();
            this.SetCurrentPointInContextCurve();
            this.AddCurveDataNotifications();

            if (this._isManual && this._targetGroup.FormationSettings?.Type?.Value != FormationType.Sectorial)
            {
                this.UpdateGateDisplacement(this._curveData.CurrentSelection);
            }
        }

        /// <summary>
        /// Displayed curve equals the _curvesList entry at the selected context ID; listeners are
        /// told through CurveDataChanged.
        /// </summary>
        private void UpdateCurveData()
        {
            this._curveData = this._curvesList.ElementAt(this._contextSelector.SelectedContextID.Value);

            this.CurveDataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Conventional ultrasound groups always use the DAC/TCG UT disposition with reference
        /// amplitude indicators. Phased array groups use the manual or automatic TCG disposition.
        /// The zoom, cursor and playback parts are disabled.
        /// </summary>
        private IInternalLayout CreateLayout()
        {
            var calibrationLayoutDisposition = this._isManual ? SetupLayoutDispositionConverter.Convert(LayoutDispositionDatabase.TcgCalibration) : SetupLayoutDispositionConverter.Convert(LayoutDispositionDatabase.TcgAutomaticCalibration);
            var isConventionalUltrasound = this._targetGroup.GroupTechnology.Value == Technology.ConventionalUltrasound;
            var layoutDisposition = isConventionalUltrasound 
                ? SetupLayoutDispositionConverter.Convert(LayoutDispositionDatabase.CreateDacTcgCalibrationUt(showReferenceAmplitudeIndicators: true)) 
                : calibrationLayoutDisposition;

            var layout = LayoutBuilder.CreateLayout(
                scanConfigurationFactory: this.CreateCalibrationScanConfigurationFactory(isConventionalUltrasound),
                mergedAxisUpdater: this._mergedAxisUpdater,
                businessPipelineConfigurator: this._businessPipelineConfigurator,
                configureGlobalPipelineThings: null,
                playbackCommandManager: null,
                zoomCommand: new NullZoomCommand(),
                showCursors: () => false,
                gpuDestinationAccessor: null,
                applicationSequencesHelper: null,
                layoutRoot: layoutDisposition);
            return layout;
        }

        /// <summary>
        /// Manual or conventional layouts follow the calibration context selector between the
        /// section's start and end angles. Automatic phased array layouts use a tracking context
        /// selector, the TCG section and the tolerance property, which must not be null at this
        /// point.
        /// </summary>
        private CalibrationScanConfigurationFactory CreateCalibrationScanConfigurationFactory(bool isConventionalUltrasound)
        {
            if (this._isManual || isConventionalUltrasound)
            {
                return new CalibrationScanConfigurationFactory(
                    calibrationContextSelector: this._contextSelector,
                    groupSelector: this._groupSelector,
                    displaySettings: this._displaySettings,
                    palettes: this._palettes,
                    emptyCyclePublisher: this._emptyCyclePublisher,
                    firstAngle: this._tcgSectionEditor.StartAngle,
                    lastAngle: this._tcgSectionEditor.EndAngle,
                    specimen: this._specimen,
                    isGateDisplayedOnDataCursor: true,
                    isTcgSynchroWithGateI: this._isPositionGateSynchroOnGateI);
            }

            return new CalibrationScanConfigurationFactory(
                new TrackingContextSelector(this._groupSelector.Value.FormationSettings.Contexts.Value, this._businessPipelineConfigurator, this._groupSelector.Value.ID),
                this._groupSelector,
                this._displaySettings,
                this._palettes,
                this._emptyCyclePublisher,
                this._tcgSection,
                this._specimen,
                this._isPositionGateSynchroOnGateI,
                this.AmplitudeTolerance,
                false);
        }

        /// <summary>
        /// Throws InvalidOperationException before construction completes and after Leave.
        /// </summary>
        [AssertionMethod]
        private void EnsureInitialized()
        {
            if (!this._isInitialized)
            {
                throw new InvalidOperationException("Uninitialized calibration cannot be used.");
            }
        }

        [AssertionMethod]
        private void ThrowIfReadOnly()
        {
            if (this._isReadOnly)
            {
                throw new InvalidOperationException("Cannot update a read-only calibration");
            }
        }

        /// <summary>
        ///     Commit Time Corrected Gain curves to the data repository.
        /// </summary>
        public void AcceptCalibration()
        {
            // Order matters: curves reach the subprocess before the result is applied, and the
            // selection is synced afterwards. Accept is then disabled and the tolerance's
            // read-only state refreshed, since it depends on the calibrated state.
            this.ThrowIfReadOnly();
            this.EnsureInitialized();
            this.SetTargetGroupContextCurvesToBusinessSubProcess();
            this._subProcessBusinessCalibration.CurrentResult.Value.Apply(null, true);
            this.SetCurrentPointInContextCurve();

            if (this._isManual)
            {
                this.UpdateGateDisplacement(this._curveData.CurrentSelection);
            }
            this._isAcceptCalibrationAvailableValue.Value = false;
            ((SimpleValueProperty<double>)this._referenceAmplitudeTolerance).NotifyIsReadonlyPropertyChanged();
        }

        /// <summary>
        /// Sends the business curves of the contexts returned by GetContextIds, or of all contexts
        /// if that is null, to the subprocess, keyed by context ID.
        /// </summary>
        private void SetTargetGroupContextCurvesToBusinessSubProcess()
        {
            var curveDictionary = new Dictionary<uint, IReadOnlySizingCurve>();

            var updatedCurveCollection = this.GetContextIds()?
                                             .Select(contextId => this._targetGroup.BusinessPhasedArrayConventionalGroup.Contexts[(int)contextId])
                                             .ToList()
                                         ?? this._targetGroup.BusinessPhasedArrayConventionalGroup.Contexts;
            foreach (var context in updatedCurveCollection)
            {
                curveDictionary.Add(context.ID, this._businessCurveEditors[context.ID].Curve);
            }

            this._subProcessBusinessCalibration.SetCurves(curveDictionary);
        }

        /// <summary>
        ///     Leave the TCG calibration state without saving modifications.
        /// </summary>
        public void LeaveCalibrationState()
        {
            // Leaves without committing; unaccepted changes of an uncalibrated group are reset by
            // Leave.
            this.Leave();
        }

        /// <summary>
        ///     Removes the selected points from all contexts, and delete the last added point by context from the calibration
        /// </summary>
        /// <exception cref="ArgumentException">Remove point is not available</exception>
        public void RemoveSelected()
        {
            // Manual mode removes every point flagged for deletion; automatic mode removes only
            // the current selection. The same indexes are removed from every context in range, and
            // the last averaged point is discarded. In automatic mode further removal is disabled
            // until the next envelope addition.
            this.ThrowIfReadOnly();

            if (!this.IsRemoveSelectedAvailable.Value)
            {
                throw new ArgumentException("Remove point is not available");
            }

            List<int> rowIndexes = new List<int>();

            // Indexes will be the same for each editor, so we may use only one of it
            if (this._isManual)
            {
                //We need to get the index from a list of all points, not just the available for selected by user
                var availablePoints = this._curveData.Points.ToList();
                // Indexes come from the displayed curve and are assumed to match the other context
                // curves.
                rowIndexes = this._curveData.Points
                                 .Where(x => x.IsSelectedForDeletion.Value)
                                 .Select(p => availablePoints.IndexOf(p))
                                 .ToList();
            }
            else
            {
                var currentSelection = this._curveData.CurrentSelection;
                if (currentSelection != null)
                {
                    var currentSelectionIdx = this._curveData.Points.ToList().IndexOf(this._curveData.CurrentSelection);
                    if (currentSelectionIdx != -1) //Is a valid case that the selected point is not in the curve points list, but in Internal list
                    {
                        rowIndexes = new List<int> { currentSelectionIdx };
                    }
                }
            }

            if (rowIndexes.Any())
            {
                foreach (var contextId in this.GetContextIds())
                {
                    this._curvesList[(int)contextId].RemovePoint(rowIndexes);
                }
                if (this._lastContextAveragePoints.Any())
                {
                    this._lastContextAveragePoints.Remove(this._lastContextAveragePoints.Last());
                }
            }

            if (!this._isManual)
            {
                this._isRemoveSelectedAvailable = false;
            }

            this._isAddPointAvailableValue.Value = this.CanAddPoint();
            // Automatic mode allows Accept only while averaged points remain; manual mode always
            // allows it unless read-only.
            this._isAcceptCalibrationAvailableValue.Value = !this._isReadOnly && (this._isManual || this._lastContextAveragePoints.Any());
            this._subProcessBusinessCalibration.CurrentResult.Value.Apply();
        }

        /// <summary>
        ///     Clear envelope.
        /// </summary>
        public void ClearEnvelope()
        {
            // Clears the second pass A-scan envelope and the multi-context gate envelope of this
            // group, each only if its configuration exists.
            this.ThrowIfReadOnly();
            this.EnsureInitialized();

            // Clear the second pass signal pipeline.
            var singleContextConfigurators = this._businessPipelineConfigurator.SingleContextAScan;
            if (singleContextConfigurators.ContainsKey(PipelineId.SecondPass, this._targetGroup.ID))
            {
                singleContextConfigurators[PipelineId.SecondPass, this._targetGroup.ID].ClearEnvelope();
            }

            // Clear the first pass signal pipeline.
            var multiContextConfigurators = this._businessPipelineConfigurator.MultiContextEnvelopeCScanData;
            if (multiContextConfigurators.ContainsKey(PipelineId.MultiContextGateEnvelopeCscanView, this._targetGroup.ID))
            {
                multiContextConfigurators[PipelineId.MultiContextGateEnvelopeCscanView, this._targetGroup.ID].ClearEnvelope();
            }
        }

        /// <summary>
        ///     Reset calibration.
        /// </summary>
        public void Reset()
        {
            // A public reset also disables the reference gain; the Leave path passes true to keep
            // it.
            this.Reset(false);
        }

        /// <summary>
        /// Captures the reference gain state only on the first reset, so a later Leave can restore
        /// it. It then resets the business TCG, restarts the subprocess with no curves, and
        /// rebuilds editors and model curves from scratch. Finally it sends the new curves, applies
        /// them and disables Accept.
        /// </summary>
        private void Reset(bool leavingCalibration)
        {
            this.ThrowIfReadOnly();
            this.EnsureInitialized();

            if (!this._wasReferenceGainActivatedBeforeReset.HasValue)
            {
                this._wasReferenceGainActivatedBeforeReset = this._targetGroup.InternalAmplitudeSettings.IsReferenceGainActivated.Value;
            }

            this.DisableIsReferenceGainActivated(leavingCalibration);
            this.ResetBusinessTimeCorrectedGain();
            this.RestartCalibrationSubprocess();

            // Reset calibration curves
            this.InitializeBusinessCurveEditors();
            // Old model curves are disposed before UpdateModelCurves(true) creates the new list.
            this.ClearAndDisposeCurveListContent();
            this.UpdateModelCurves(true);
            this.ClearLastAddedPointByContextRange();

            this.SetTargetGroupContextCurvesToBusinessSubProcess();
            this._subProcessBusinessCalibration.CurrentResult.Value.Apply();
            this._isAcceptCalibrationAvailableValue.Value = false;

            if (this._isManual)
            {
                this.UpdateGateDisplacement(this._curveData.CurrentSelection);
            }
        }

        /// <summary>
        /// Skipped when leaving; otherwise the flag is turned off unless it is read-only.
        /// </summary>
        private void DisableIsReferenceGainActivated(bool leavingCalibration)
        {
            if (leavingCalibration)
            {
                return;
            }

            var isReferenceGainActivated = this._targetGroup.InternalAmplitudeSettings.IsReferenceGainActivated;
            if (!isReferenceGainActivated.IsReadOnly)
            {
                isReferenceGainActivated.Value = false;
            }
        }

        /// <summary>
        /// Disposes every model curve and empties the list.
        /// </summary>
        private void ClearAndDisposeCurveListContent()
        {
            foreach (var curve in this._curvesList)
            {
                curve.Dispose();
            }
            this._curvesList.Clear();
        }

        /// <summary>
        ///     Leaves.
        /// </summary>
        public void Leave()
        {
            // Does nothing when read-only or already left, so a second call does nothing. An
            // uncalibrated group is reset without touching the reference gain; a calibrated one
            // gets back the reference gain state captured at the first reset. Handlers, layout,
            // readings, gains, converters and the context selector are then released.
            if (this._isReadOnly)
            {
                return;
            }

            if (!this._isInitialized)
            {
                return;
            }

            if (!this.IsCalibrated.Value)
            {
                this.Reset(true);
            }
            else if (this._wasReferenceGainActivatedBeforeReset != null)
            {
                this._targetGroup.InternalAmplitudeSettings.IsReferenceGainActivated.Value = (bool)this._wasReferenceGainActivatedBeforeReset;
            }

            if (this._isAcquisitionPipelineConfigurator)
            {
                this.RemoveGateSynchronizationPipelineConfiguration();
            }

            // Leaved is raised before handlers are removed and resources disposed.
            this.Leaved?.Invoke();

            this._targetGroup.AmplitudeSettings.ReferenceAmplitude.PropertyChanged -= this.OnReferenceAmplitudeChanged;

            this._targetGroup.TotalGain.PropertyChanged -= this.OnGainPropertyChanged;

            this._contextSelector.SelectedContextID.PropertyChanged -= this.OnSelectedContextIdPropertyChanged;

            this._layoutDisplayed?.Dispose();
            this._calibrationReadingSetter?.SetCurrentReadings(new List<ReadingType>());

            // From here on, the guarded properties return null and EnsureInitialized throws.
            this._isInitialized = false;

            this._subProcessBusinessCalibration = null;

            ((PresenterProperty)this._gain)?.Dispose();
            ((PresenterProperty)this._gainOffset)?.Dispose();
            this._gain = null;
            this._gainOffset = null;
            this._configurationGatePositionsAccessor?.Dispose();
            this._readingsConfigurator?.Dispose();
            this._positionModelToBusinessConverter?.Dispose();
            this._trueDepthToSoundPathConverter?.Dispose();
            this._contextSelector?.Dispose();
        }

        /// <summary>
        ///     Tries to add point, ensuring validity. If not return the status
        /// </summary>
        /// <returns>SignalCorrectionByPositionAddPointResult</returns>
        /// <exception cref="ArgumentException">Thrown when Add point is not available</exception>
        public SignalCorrectionByPositionAddPointResult TryAddPoint()
        {
            // Adds a point one minimum time step after the last point of every context curve in
            // range, with the same gain as that last point. Failures are caught and returned as a
            // result carrying the exception. An invalid calibration returns without one.
            var result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.Success);
            // The displayed curve must contain at least one point, since its first point supplies
            // the converter for the minimum time step.
            var minimumTimeStep = ((NumericProperty<double>)this._curveData.Points[0].Position).UnitConverter.Convert(this._businessTimeCorrectedGain.Caps[0].MinimumTimeStep);
            try
            {
                if (this._isReadOnly)
                {
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.AddPointNotAvailable);
                    throw new ArgumentException("Calibration is readonly");
                }

                if (!this._subProcessBusinessCalibration.CurrentResult.Value.IsValid)
                {
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.InvalidCalibration);
                    return result;
                }

                if (!this.IsAddPointAvailable.Value)
                {
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.AddPointNotAvailable);
                    throw new ArgumentException("Add point is not available");
                }

                var synchronizedPositionOffset = this.GetSynchronizedPositionOffset();
                var synchronizedPositionOffsetInMicroseconds = this._positionModelToBusinessConverter.UltrasoundUnitConverter.ConvertBack(synchronizedPositionOffset);
                var contextIds = this.GetContextIds();

                // Now add the new Point
                foreach (var contextId in contextIds)
                {
                    // Last point of the curve
                    var curve = this._curvesList[(int)contextId];
                    var lastPointOrderIndex = curve.Points.Count - 1;
                    // Example: last point at 10, step 0.5 and no offset propose 10.5; the
                    // synchronization offset is subtracted only for this conflict check.
                    var proposedPositionInMicroseconds = curve.Points[lastPointOrderIndex].Position.Value + minimumTimeStep - synchronizedPositionOffsetInMicroseconds;
                    var proposedGain = curve.Points[lastPointOrderIndex].Value.Value;

                    if (IsPositionConflicted(curve, proposedPositionInMicroseconds))
                    {
                        result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.ResultConflictingPosition);
                        throw new ArgumentException("Conflicted position");
                    }

                    if (IsSlopeInvalid(curve, proposedGain, curve.Points.Count, this._businessTimeCorrectedGain.Caps[0]))
                    {
                        result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.ResultInvalidSlope);
                        throw new ArgumentException("Slope is not valid");
                    }
                }

                // Points are added without the offset. Example: last point at 10 and step 0.5 add
                // a point at 10.5 with the last gain.
                foreach (var contextId in contextIds)
                {
                    var curve = this._curvesList[(int)contextId];
                    var lastPointOrderIndex = curve.Points.Count - 1;
                    var proposedPositionInMicroseconds = curve.Points[lastPointOrderIndex].Position.Value + minimumTimeStep;
                    var proposedGain = curve.Points[lastPointOrderIndex].Value.Value;
                    curve.Add(proposedPositionInMicroseconds, proposedGain);
                }

                this._subProcessBusinessCalibration.CurrentResult.Value.Apply();
                var targetCurve = this._contextSelector.Contexts.Value.TimeCorrectedGainCurve;
                // The new last point of the selected context curve becomes its selection.
                targetCurve.CurrentSelection = targetCurve.Points.LastOrDefault();
                this._isAcceptCalibrationAvailableValue.Value = true;
            }
            catch (Exception ex)
            {
                result = new SignalCorrectionByPositionAddPointResult(result.Type, ex);
            }
            return result;
        }

        /// <summary>
        ///     Try add point using envelope
        /// </summary>
        /// <returns>SignalCorrectionByPositionAddPointResult</returns>
        /// <exception cref="ArgumentException">Add point is not available</exception>
        public SignalCorrectionByPositionAddPointResult TryAddPointUsingEnvelope(out bool isPointsAdded)
        {
            // Grabs the amplitude and position envelopes and lets the subprocess add points for
            // the contexts in range. The returned status and insertion indexes are then read.
            // Editors and model curves are resynced whatever the status. Non-zero statuses map to
            // result types through GetErrorStatus, and exceptions are caught into the result.
            var result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.Success);
            isPointsAdded = false;
            try
            {
                if (this._isReadOnly)
                {
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.AddPointNotAvailable);
                    throw new ArgumentException("Calibration is readonly");
                }

                if (!this._subProcessBusinessCalibration.CurrentResult.Value.IsValid)
                {
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.InvalidCalibration);
                    return result;
                }

                if (!this.IsAddPointAvailable.Value)
                {
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.AddPointNotAvailable);
                    throw new ArgumentException("Add point is not available");
                }

                var signalEnvelopeCollection = this._calibrationAcquisitionController.GrabEnvelope();
                var iSignalEnvelopeCollection = this._calibrationAcquisitionController.GrabSecondEnvelope();

                //Position correction parameters
                var synchronizedPositionOffset = this.GetSynchronizedPositionOffsetInSeconds();
                var contextIds = this.GetContextIds();

                // The first item is the add status; the second holds one insertion index per
                // context ID, used for the averaged position.
                var addResult = this._subProcessBusinessCalibration.AddPoint(iSignalEnvelopeCollection, signalEnvelopeCollection, contextIds, synchronizedPositionOffset);
                var status = addResult.Item1;
                var checkIndexes = addResult.Item2;
                var operationContexts = this._subProcessBusinessCalibration.CurrentResult.Value.Contexts;
                isPointsAdded = status == TimeCorrectedGainAddPointStatus.NoError;

                this.SynchronizeBusinessCurveEditorsWithSubProcessCalibrationCurves(operationContexts);
                // A new envelope addition re-enables removal in automatic mode.
                this._isRemoveSelectedAvailable = true;
                this.UpdateModelCurves(operationContexts);
                if (isPointsAdded)
                {
                    this.AddLastAddedPointByContextRange(contextIds, checkIndexes);
                }
                else
                {
                    result = GetErrorStatus(status);
                }

                var contextIndexes = operationContexts.Select(c => c.ID);
                this._subProcessBusinessCalibration.CurrentResult.Value.Apply(contextIndexes);
                this._isAcceptCalibrationAvailableValue.Value = true;
            }
            catch (Exception ex)
            {
                result = new SignalCorrectionByPositionAddPointResult(result.Type, ex);
            }
            finally
            {
                // Runs on every exit, including the early InvalidCalibration return and caught
                // exceptions, reloading the business editors from the group contexts.
                this.UpdateBusinessCurveEditorsFromBusinessContexts();
            }
            return result;
        }

        /// <summary>
        /// Translates a business add-point status into the matching result type.
        /// </summary>
        private static SignalCorrectionByPositionAddPointResult GetErrorStatus(TimeCorrectedGainAddPointStatus status)
        {
            SignalCorrectionByPositionAddPointResult result;
            switch (status)
            {
                case TimeCorrectedGainAddPointStatus.MaximumPointCountReached:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.MaximumPointCountReached);
                    break;
                case TimeCorrectedGainAddPointStatus.ResultGainTooLow:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.ResultGainTooLow);
                    break;
                case TimeCorrectedGainAddPointStatus.ResultInvalidSlop:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.ResultInvalidSlope);
                    break;
                case TimeCorrectedGainAddPointStatus.SignalTooHigh:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.SignalTooHigh);
                    break;
                case TimeCorrectedGainAddPointStatus.ResultGainTooHigh:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.ResultGainTooHigh);
                    break;
                case TimeCorrectedGainAddPointStatus.CannotAddPointBeforeFirst:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.CannotAddBeforeFirstPoint);
                    break;
                case TimeCorrectedGainAddPointStatus.AmplitudeGreaterThanMaximum:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.AmplitudeGreaterThanMaximum);
                    break;
                case TimeCorrectedGainAddPointStatus.AmplitudeLessThanMinimum:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.AmplitudeLessThanMinimum);
                    break;
                case TimeCorrectedGainAddPointStatus.SignalTooLow:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.SignalTooLow);
                    break;
                // Unmapped statuses are reported as InvalidCalibration.
                default:
                    result = new SignalCorrectionByPositionAddPointResult(SignalCorrectionByPositionAddPointResult.ResultType.InvalidCalibration);
                    break;
            }

            return result;
        }

        private double GetSynchronizedPositionOffset()
        {
            if (this._calibrationAcquisitionController == null)
            {
                return 0;
            }

            if (!this._isPositionGateSynchroOnGateI || this._isAScanSynchroOnGateI)
            {
                return 0;
            }
            return ((double)this._calibrationAcquisitionController.GetAbsoluteICrossingPosition()).Convert(UnitType.Microsecond, UnitType.Millimeter);
        }

        /// <summary>
        /// Same condition as GetSynchronizedPositionOffset, but returns the crossing position in
        /// seconds for the business subprocess.
        /// </summary>
        private double GetSynchronizedPositionOffsetInSeconds()
        {
            if (this._calibrationAcquisitionController == null)
            {
                return 0;
            }

            if (!this._isPositionGateSynchroOnGateI || this._isAScanSynchroOnGateI)
            {
                return 0;
            }
            return this._calibrationAcquisitionController.GetAbsoluteICrossingPositionInSeconds();
        }

        /// <summary>
        /// The allowed gain window is the previous point's gain plus or minus the minimum time step
        /// times the maximum slope. Example: step 0.1 and slope 20 give plus or minus 2, so after a
        /// gain of 10 only 8 to 12 passes. Index must be at least 1.
        /// </summary>
        private static bool IsSlopeInvalid(ITcgEditor curve, double newGain, int index, ITimeCorrectedGainCapabilities caps)
        {
            var previousGain = curve.Points[index - 1].Value.Value;

            var timeStep = caps.MinimumTimeStep;
            var valueDifferenceMaximum = Math.Abs(timeStep) * caps.MaximumSlope;
            var minimum = previousGain - valueDifferenceMaximum;
            var maximum = previousGain + valueDifferenceMaximum;
            return Comparison.IsSmallerThan(timeStep, caps.MinimumTimeStep)
                   || Comparison.IsGreaterThan(newGain, maximum)
                   || Comparison.IsSmallerThan(newGain, minimum);
        }

        /// <summary>
        /// Value, Minimum and Maximum changes all alter the tolerance maximum.
        /// </summary>
        private void OnReferenceAmplitudeChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (eventArgs.PropertyName == "Value"
                || eventArgs.PropertyName == "Minimum"
                || eventArgs.PropertyName == "Maximum")
            {
                this.UpdateReferenceAmplitudeToleranceMaximum();
            }
        }

        /// <summary>
        /// Re-clips the stored tolerance against the new maximum, always notifies the maximum, and
        /// notifies the value only when clipping changed it.
        /// </summary>
        private void UpdateReferenceAmplitudeToleranceMaximum()
        {
            var oldValue = this._referenceAmplitudeToleranceValue;

            // If value is greater than the new maximum, the setter takes care of readjusting it
            this.SetReferenceAmplitudeToleranceValue(this._referenceAmplitudeToleranceValue);

            this._referenceAmplitudeTolerance.NotifyMaximumPropertyChanged();

            if (Comparison.AreNotEqual(oldValue, this._referenceAmplitudeToleranceValue, double.Epsilon))
            {
                this._referenceAmplitudeTolerance.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// The tolerance may not exceed the distance from the reference amplitude to either bound.
        /// Example: minimum 0, maximum 100 and value 80 give min(80, 20) = 20.
        /// </summary>
        private double CalculateToleranceMaximum()
        {
            var referenceAmplitude = this._targetGroup.AmplitudeSettings.ReferenceAmplitude;

            var maximumPercentageFromCurrent = referenceAmplitude.Value - referenceAmplitude.Minimum;
            var maximumPercentageFromMaximum = referenceAmplitude.Maximum - referenceAmplitude.Value;

            return Math.Min(maximumPercentageFromCurrent, maximumPercentageFromMaximum);
        }

        /// <summary>
        /// Conflict means an existing point at practically the same position, within
        /// double.Epsilon.
        /// </summary>
        private static bool IsPositionConflicted(ITcgEditor curve, double position)
        {
            return curve.Points.FirstOrDefault(r => (Math.Abs(r.Position.Value - position) < double.Epsilon)) != null;
        }

        /// <summary>
        /// Applies a reset TCG result to the group, then refreshes the tolerance's read-only state,
        /// which follows the calibrated flag.
        /// </summary>
        private void ResetBusinessTimeCorrectedGain()
        {
            this._businessCalibration.CreateResetCalibrationResult(
                    this._targetGroup.BusinessPhasedArrayConventionalGroup,
                    Minoza.BusinessCore.Calibration.CalibrationType.TimeCorrectedGain)
                .Apply(null, true);
            ((SimpleValueProperty<double>)this._referenceAmplitudeTolerance).NotifyIsReadonlyPropertyChanged();
        }

        /// <summary>
        /// Clearing first makes the new subprocess start with an empty curve dictionary; the caller
        /// rebuilds editors and sends curves afterwards.
        /// </summary>
        private void RestartCalibrationSubprocess()
        {
            // Reset calibration subprocess
            this._businessCurveEditors.Clear();

            var businessCurveDictionary = this._businessCurveEditors.ToDictionary(
                c => c.Key,
                c => c.Value.Curve);
            this.BeginTimeCorrectedGainCalibration(this._businessCalibration, businessCurveDictionary);
        }

        /// <summary>
        /// Get the contexts ids from a section of this one. In Manual only the selected, otherwise the entire section.  
        /// </summary>
        protected IReadOnlyList<uint> GetContextIds()
        {
            // ContextSelector is null before initialization, so during construction this always
            // takes the section range.
            if (this._isManual && this.IsModificationByContext.Value && this.ContextSelector != null)
            {
                return new List<uint>() { this.ContextSelector.Contexts.Value.ID };
            }
            else
            {
                var firstContext = this._tcgSectionEditor.FirstContextId;
                int lastContext = this._tcgSectionEditor.LastContextId;

                // Inclusive range. Example: first 2 and last 5 give 2, 3, 4, 5; a last below the
                // first gives an empty list.
                return Enumerable.Range(firstContext, Math.Max(0, lastContext - firstContext + 1))
                                 .Select(contextId => (uint)contextId)
                                 .ToList();
            }
        }

        /// <summary>
        /// Only value changes of gate A start or width recompute the median.
        /// </summary>
        private void OnGateAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
            {
                return;
            }
            this.UpdateGateAMedian();
        }

        /// <summary>
        /// Median is set only in sound path mode. Example: start 10 and width 6 give 13. In
        /// true-depth mode the previous median is kept.
        /// </summary>
        private void UpdateGateAMedian()
        {
            if (this._gateA?.ConfigurationType.Value == GateConfigurationType.SoundPath)
            {
                this._tcgSectionEditor.GateAMedian.Value = this.GateAStart.Value + this.GateAWidth.Value / 2;
            }
        }
    }
}
