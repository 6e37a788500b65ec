/*
 * Manages one total focusing method group: its pulser and receiver apertures, wave types,
 * velocities, gates, gain, TCG calibration and a grid of imaging contexts. It turns these into
 * delay-calculator inputs and data-programming TFM columns. Value callbacks route setting changes
 * into UpdatePulsers, UpdateReceivers, the calculator updater and amplitude-fidelity refreshes;
 * those refreshes clear TCG and may request an Aim update. The computation zone calls
 * GetComputationZoneStatus, which recomputes coefficients only when a fresh parameter backup
 * differs from the stored one. UpdateDataProducer reads PairCoefficients, so delays must be
 * computed first, and ProgramTcg reuses the column IDs it caches. Guard flags hold back
 * intermediate callbacks while setups are applied or copied.
 */
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FullMatrixCapture.AmplitudeFidelity;
using Minoza.BusinessCore.FullMatrixCapture.BoxGate;
using Minoza.BusinessCore.FullMatrixCapture.Fmc;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.ParametersBackup;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.Updater;
using Minoza.BusinessCore.FullMatrixCapture.VsaFiringLaw;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.BusinessCore.Specimen;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Filter;
using Minoza.Model.Inspection;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Represents a group of contexts.
    /// </summary>
    public class TotalFocusingMethodContextGroup : IInternalTotalFocusingMethodContextGroup, ITfmDataSourceUpdater
    {
        /// <summary>
        /// Raised only by the DataSource setter, and only when the value actually changes.
        /// ApplySetup and CopyConfigurationFrom write the backing field directly, so loading or
        /// copying a setup does not raise it.
        /// </summary>
        public event Action<TfmDataSource> DataSourceChanged;

        /// <summary>
        /// Raised when computation zone changes.
        /// </summary>
        public event EventHandler ComputationZoneChanged;

        /// <summary>
        /// PipelineConfigurationChanging event.
        /// </summary>
        public event ConfigurationChangeHandler PipelineConfigurationChanging;

        /// <summary>
        /// ContextQuantityChanged event.
        /// </summary>
        internal event EventHandler ContextQuantityChanged;

        /// <summary>
        /// PipelineConfigurationChanged event.
        /// </summary>
        public event ConfigurationChangeHandler PipelineConfigurationChanged;

        /// <summary>
        /// VelocitiesChanged event.
        /// </summary>
        internal event EventHandler VelocitiesChanged;

        /// <summary>
        /// PulserChanged event.
        /// </summary>
        internal event EventHandler PulsersChanged;

        /// <summary>
        /// ReceiverChanged event.
        /// </summary>
        internal event EventHandler ReceiversChanged;

        /// <summary>
        /// Data area passed in at construction. Its InspectionType decides whether gates bind to
        /// the zone along the index axis and whether UpdateDataArea pushes anything into it.
        /// </summary>
        private readonly IInternalDataFileArea _globalDataArea;
        private readonly ConfigurationParameter _configParams;
        /// <summary>
        /// Imaging contexts keyed by ID. UpdateContexts and SwapContexts replace the content
        /// through Swap, so the readonly instance handed out by ContextCollection stays the same
        /// object.
        /// </summary>
        private readonly TotalFocusingMethodContextCollection _contexts;
        /// <summary>
        /// Separate context set filled by UpdateContextPositionsRasterAtIndex for display
        /// positions. UpdateDataProducer and ProgramTcg do not use it, but OnComputationZoneChanged
        /// still updates its depth sampling.
        /// </summary>
        private readonly TotalFocusingMethodContextCollection _contextsRaster;
        private readonly ObservableValue<IFullMatrixCaptureSettings> _fullMatrixCaptureSettingsValue;
        /// <summary>
        /// Active pulser element numbers. UpdatePulsers builds them as the contiguous run
        /// FirstPulser..FirstPulser+PulserAperture-1. OnPulsersChanged then trims them to the FMC's
        /// available pulsers and, in pulse-echo, may copy them onto _receivers.
        /// </summary>
        private readonly ObservableList<uint> _pulsers;
        private readonly BoundedValue<int> _pulserAperture;
        private readonly BoundedValue<int> _firstPulser;
        private readonly ObservableList<uint> _receivers;
        private readonly BoundedValue<int> _receiverAperture;
        private readonly BoundedValue<int> _firstReceiver;
        /// <summary>
        /// Last pulser and last receiver are computed as first + aperture - 1 and rewritten after
        /// list updates. They have no callback, so they report the range rather than drive it.
        /// </summary>
        private readonly BoundedValue<int> _lastPulser;
        private readonly BoundedValue<int> _lastReceiver;
        private readonly ChoiceValue<RectificationType> _rectificationType;
        /// <summary>
        /// Bounded from 0 to the IndexOffsetCount the zone reports when the constructor runs, and
        /// starts at context 0.
        /// </summary>
        private readonly BoundedValue<int> _referenceContextId;
        private readonly ObservableList<WaveType> _waveTypesInReception;
        private readonly ObservableList<WaveType> _waveTypesInTransmission;
        private readonly ObservableValue<bool> _isScattererDirectionalObservableValue;
        /// <summary>
        /// Created in both constructor branches, even when there is no Aim, because the Calculator
        /// setter and SetSpecimen write to it without a null check.
        /// </summary>
        private readonly AimUpdater _aimUpdater;
        private readonly BoundedValue<double> _scattererAngle;
        private readonly BoundedValue<double> _numberOfPointsPerLongitudinalWavelength;
        private readonly BoundedValue<double> _numberOfPointsPerTransverseWavelength;
        private readonly IDataPipelineScopeFactory _dataPipelineScopeableFactory;
        private readonly Func<ulong> _getCurrentStoppingAcquisitionConfigId;
        private readonly Func<ulong> _getCurrentNotStoppingAcquisitionConfigId;
        private readonly Sizing _sizing;
        private readonly TotalFocusingMethodConfigurationBuilder _totalFocusingMethodConfigurationBuilder;
        private readonly TotalFocusingMethodGroupGain _groupGain;
        private readonly UncalibratedArea _uncalibratedArea;
        /// <summary>
        /// Keyed by wave type. SetMaterial always ensures a Longitudinal entry and adds a Shear
        /// entry only when the material has a shear velocity, so code that may meet Shear tests
        /// ContainsKey before indexing.
        /// </summary>
        private readonly ObservableDictionary<WaveType, IVelocity> _velocities;
        private readonly BoundedValue<double> _amplitudeFidelity;
        private readonly BoundedValue<double> _referenceAmplitude;
        private readonly CalibrationState _calibrationState;
        private readonly ITFMCalculatorParametersBackupFactory _calculatorParametersBackupFactory;
        private readonly PhaseCoherenceConfigurationBackup _phaseCoherenceConfigurationBackup;
        private readonly BoxGates _boxGates;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly INotificationLock _notificationLock;
        private readonly PciWhiteNoiseFilter _pciWhiteNoiseFilter;

        /// <summary>
        /// Must be the concrete Fmc.FullMatrixCaptureSettings, because many members cast it to read
        /// AvailablePulsers and AvailableReceivers. It is replaced through the
        /// FullMatrixCaptureSettings observable value, whose setter moves the event subscriptions
        /// to the new instance.
        /// </summary>
        private IFullMatrixCaptureSettings _fullMatrixCaptureSettings;
        private Specimen.Specimen _specimen;
        private TotalFocusingMethodAim _aim;
        private double _probeFrequency;
        private ITfmCalculator _calculator;
        /// <summary>
        /// Rebuilt by the configuration builder when the outermost pipeline-configuration scope
        /// closes, in ForceRaisePipelineConfigurationChanged and in CopyConfigurationFrom. Dispose
        /// sets it to null.
        /// </summary>
        private TotalFocusingMethodConfiguration _currentPipelineConfiguration;
        /// <summary>
        /// Nesting depth of pipeline-configuration scopes. Changing fires on the step from 0 to 1
        /// and Changed on the step from 1 to 0, so nested scopes produce one pair of events.
        /// </summary>
        private int _pipelineConfigScopeCounter;
        private GroupDataArea _groupDataArea;
        /// <summary>
        /// True only while ApplySetup runs. It makes UpdateContexts return early, so contexts are
        /// rebuilt once, after all setup values are in place.
        /// </summary>
        private bool _isApplyingSetup;
        /// <summary>
        /// Cleared when the computation zone changes or a setup is applied. UpdateContexts rebuilds
        /// the grid only while this is false, and then sets it.
        /// </summary>
        private bool _areContextsUpToDate;
        /// <summary>
        /// Set when a fidelity input changes under the AutoStep strategy. UpdateComputationZone
        /// consumes it to recompute the zone step once. ApplySetup clears it so a loaded step is
        /// kept.
        /// </summary>
        private bool _shouldUpdateComputationZoneFromAmplitudeFidelity;
        /// <summary>
        /// Column IDs written by the latest UpdateDataProducer, in programming order. ProgramTcg
        /// sends its TCG maps with this list, so the list is empty until UpdateDataProducer has
        /// run.
        /// </summary>
        private List<uint> _cachedColumnIDsForDataProgramming;
        /// <summary>
        /// Snapshot of calculator inputs taken after the last coefficient or VSA delay computation.
        /// It is null before that, which makes AreCoefficientsUpToDate false.
        /// </summary>
        private ITFMCalculatorParametersBackup _calculatorParametersBackup;
        private bool _isScattererDirectionalValue;
        private double _scattererAngleValue;
        private ProbeConfigurationType _probeConfigurationType;
        private bool _isEnvelopeEnabled;
        private TfmMode _tfmMode;
        private bool _useMaterialAttenuationCoefficientsForAim;
        /// <summary>
        /// Backing storage for FirstReceiver, which the bounded value reads and writes through
        /// GetFirstReceiver and SetFirstReceiver. Several methods write it directly and then raise
        /// only a property notification, so no receiver rebuild happens.
        /// </summary>
        private int _firstReceiverValue;

        /// <summary>
        /// Guards for UpdatePulsers and UpdateReceivers: while a guard is false, the matching
        /// method returns at once. Callers save the old value, clear the guard around aperture or
        /// first-element changes whose callbacks would rebuild the list from half-updated values,
        /// and then restore it.
        /// </summary>
        private bool _needToUpdatePulsers = true;

        private bool _needToUpdateReceivers = true;

        /// <summary>
        /// Defaults to Gate. UpdateDataSource switches it to BF when gate A is disabled.
        /// </summary>
        private TfmDataSource _dataSource = TfmDataSource.Gate;

        internal readonly DeviceCapabilities DeviceCapabilities;

        /// <summary>
        /// Transmission and reception time-of-flight bounds. They start unbounded, from
        /// double.MinValue to double.MaxValue, and CalculateCoefficientsDelays narrows them to the
        /// computed min/max delays.
        /// </summary>
        internal Interval IntervalTimeOfFlightInTransmission;
        internal Interval IntervalTimeOfFlightInReception;

        private readonly VsaFiringLaw.VsaFiringLaw _vsaFiringLaw;

        internal TfmCalculatorParametersBase CalculatorParameters
        {
            // Reads through the current updater, so after SetSpecimen replaces CalculatorUpdater
            // this returns the new updater's parameters.
            get { return CalculatorUpdater.TfmCalculatorParameters; }
        }

        internal TotalFocusingMethodComputationZone ComputationZoneInternal { get; }

        internal bool IsPhaseCoherenceEnabled
        {
            // Derived from TfmMode, while IsPhasedCoherenceEnabled() reads the gain object.
            // UpdateTfmMode sets the gain flag before _tfmMode, so the two can differ during that
            // call.
            get { return TfmMode == TfmMode.Phased; }
        }

        /// <summary>
        /// Check if coefficients are up to date.
        /// </summary>
        public bool AreCoefficientsUpToDate
        {
            // Builds a fresh backup of the calculator inputs on every read and compares it with
            // the snapshot taken at the last computation. The result is false before any
            // computation.
            get { return VerifyIfCoefficientsUpToDate(); }
        }

        /// <summary>
        /// The <see cref="ITotalFocusingMethodComputationZone"/>.
        /// ComputationZone contains all informations about the zone.
        /// </summary>
        public virtual ITotalFocusingMethodComputationZone ComputationZone
        {
            get { return ComputationZoneInternal; }
        }

        /// <summary>
        /// Gets indexer to retrieve a context with its id.
        /// </summary>
        public virtual IReadOnlyList<ITotalFocusingMethodContext> Contexts
        {
            get { return InternalContexts; }
        }

        /// <summary>
        /// Gets the context collection. It contains the pair values for the index.
        /// </summary>
        public virtual ITotalFocusingMethodContextCollection ContextCollection
        {
            get { return _contexts; }
        }

        /// <summary>
        /// Gets the <see cref="IDataArea"/>.
        /// </summary>
        public virtual IDataArea DataArea
        {
            get { return _groupDataArea; }
        }

        /// <summary>
        /// Gets the contexts (internal use only).
        /// </summary>
        public IReadOnlyList<IInternalTotalFocusingMethodContext> InternalContexts
        {
            get
            {
                // Builds a new list sorted by context ID on every access, so Contexts,
                // ContextsCount and TryGetContext each allocate. A position in this list equals
                // the ID when IDs run from 0 to n-1, as UpdateContexts assigns them.
                return _contexts.Values
                    .OrderBy(c => c.ID)
                    .ToList();
            }
        }

        /// <summary>
        /// Gets the associated FullMatrixCaptureSettings.
        /// </summary>
        public IObservableValue<IFullMatrixCaptureSettings> FullMatrixCaptureSettings
        {
            get { return _fullMatrixCaptureSettingsValue; }
        }

        /// <summary>
        /// Gets the identifier of the group. ID and GroupIdentifier.Identifier are identical.
        /// They are provided for simplicity & compatibility purpose.
        /// </summary>
        public uint ID
        {
            get { return GroupIdentifier.Identifier; }
        }

        /// <summary>
        /// Gets a value indicating whether material attenuation coefficients are used in Aim computation.
        /// </summary>
        public bool UseMaterialAttenuationCoefficientsForAim
        {
            get { return _useMaterialAttenuationCoefficientsForAim; }
            set
            {
                _useMaterialAttenuationCoefficientsForAim = value;
                // True restores the specimen's attenuation coefficients in the calculator; false
                // overrides both coefficients with 0.0. ApplySetup writes the backing field
                // directly, so loading a setup changes neither the calculator nor the Aim.
                if (value)
                {
                    CalculatorUpdater.RestoreMaterialAttenuationCoefficients(Specimen);
                }
                else
                {
                    CalculatorUpdater.OverrideMaterialAttenuationCoefficients(0.0, 0.0);
                }

                if (UpdateAimOnChange)
                {
                    RequestUpdateAim();
                }
            }
        }

        /// <summary>
        /// Get the envelope enabled.
        /// </summary>
        public bool IsEnvelopeEnabled
        {
            // In Phased mode the envelope reads as disabled whatever the stored flag says.
            // ExtractSetup saves the raw _isEnvelopeEnabled, so the choice survives a trip through
            // phased mode.
            get { return _isEnvelopeEnabled && !IsPhaseCoherenceEnabled; }

            set { UpdateEnvelopeEnabled(value); }
        }

        /// <summary>
        /// Get or set the tfmMode.
        /// </summary>
        public TfmMode TfmMode
        {
            get { return _tfmMode; }
            set
            {
                // Assigning the current mode again returns early and raises no event. A different
                // mode goes through UpdateTfmMode, which swaps TCG with the phase-coherence
                // backup, before TfmModeChanged fires.
                if (_tfmMode == value)
                {
                    return;
                }

                UpdateTfmMode(value);

                TfmModeChanged?.Invoke();
            }
        }

        /// <summary>
        /// Raised only by the TfmMode setter. ApplySetup and CopyConfigurationFrom assign _tfmMode
        /// directly and do not raise it.
        /// </summary>
        public event Action TfmModeChanged;

        /// <summary>
        /// Gets the group identifier of the context group.
        /// </summary>
        public virtual GroupIdentifier GroupIdentifier { get; }

        /// <summary>
        /// Gets the index offset.
        /// </summary>
        public IBoundedValue<double> IndexOffset { get; }

        /// <summary>
        /// Gets the pulsers.
        /// </summary>
        public IObservableReadOnlyList<uint> Pulsers
        {
            get { return _pulsers; }
        }

        /// <summary>
        /// Gets the pulser aperture value.
        /// </summary>
        public IBoundedValue<int> PulserAperture
        {
            get { return _pulserAperture; }
        }

        /// <summary>
        /// Gets the first pulser.
        /// </summary>
        public IBoundedValue<int> FirstPulser
        {
            get { return _firstPulser; }
        }

        /// <summary>
        /// Gets the receivers.
        /// </summary>
        public IObservableReadOnlyList<uint> Receivers
        {
            get { return _receivers; }
        }

        /// <summary>
        /// Gets the receiver aperture in number of elements.
        /// </summary>
        public IBoundedValue<int> ReceiverAperture
        {
            get { return _receiverAperture; }
        }

        /// <summary>
        /// Gets the first receiver value.
        /// </summary>
        public IBoundedValue<int> FirstReceiver
        {
            get { return _firstReceiver; }
        }

        /// <summary>
        /// Gets the index of the last pulser.
        /// </summary>
        public IBoundedValue<int> LastPulser
        {
            get { return _lastPulser; }
        }

        /// <summary>
        /// Gets the index of the last receiver.
        /// </summary>
        public IBoundedValue<int> LastReceiver
        {
            get { return _lastReceiver; }
        }

        /// <summary>
        /// Gets the type of rectification.
        /// </summary>
        public IChoiceValue<RectificationType> RectificationType
        {
            get { return _rectificationType; }
        }

        /// <summary>
        /// Gets the reference context identifier.
        /// </summary>
        public IBoundedValue<int> ReferenceContextId
        {
            get { return _referenceContextId; }
        }

        /// <summary>
        /// Get the amplitude of reference beam path.
        /// </summary>
        public IBoundedValue<double> ReferenceAmplitude
        {
            get { return _referenceAmplitude; }
        }

        /// <summary>
        /// Gets the calibration state of the data file.
        /// </summary>
        public ICalibrationState CalibrationState
        {
            get { return _calibrationState; }
        }

        /// <summary>
        /// Gets the <see cref="TfmInspectionTechnique"/> either Pulse-Echo or Tandem.
        /// </summary>
        public virtual TfmInspectionTechnique InspectionTechnique { get; set; }

        /// <summary>
        /// Gets the wave types on reception.
        /// </summary>
        public IObservableReadOnlyList<WaveType> WaveTypesInReception
        {
            get { return _waveTypesInReception; }
        }

        /// <summary>
        /// Gets the wave types on transmission.
        /// </summary>
        public IObservableReadOnlyList<WaveType> WaveTypesInTransmission
        {
            get { return _waveTypesInTransmission; }
        }

        /// <summary>
        /// Gets the <see cref="TotalFocusingMethodAim"/>.
        /// </summary>
        public ITotalFocusingMethodAim Aim
        {
            get { return _aim; }
        }

        /// <summary>
        /// Gets the SDH directivity.
        /// </summary>
        public IObservableValue<bool> IsScattererDirectional
        {
            get { return _isScattererDirectionalObservableValue; }
        }

        /// <summary>
        /// Gets the orientation of flaw corresponding to the normal.
        /// </summary>
        public IBoundedValue<double> ScattererAngle
        {
            get { return _scattererAngle; }
        }

        /// <summary>
        /// Gets the number of points per longitudinal wavelength.
        /// </summary>
        public IBoundedValue<double> NumberOfPointsPerLongitudinalWavelength
        {
            get { return _numberOfPointsPerLongitudinalWavelength; }
        }

        /// <summary>
        /// Gets the number of points per transverse wavelength.
        /// </summary>
        public IBoundedValue<double> NumberOfPointsPerTransverseWavelength
        {
            get { return _numberOfPointsPerTransverseWavelength; }
        }

        /// <summary>
        /// Gets the group gain.
        /// </summary>
        public IInternalGroupGain GroupGain
        {
            get { return _groupGain; }
        }

        IGroupGain IContextGroup.GroupGain
        {
            get { return _groupGain; }
        }

        /// <summary>
        /// Gets the pair coefficients.
        /// </summary>
        public CalculatorCoefficients PairCoefficients { get; private set; }

        /// <summary>
        /// Gets the VSA laws.
        /// </summary>
        public List<List<double>> VsaDelays { get; private set; }

        /// <summary>
        /// Gets the current ID of the stopping acquisition configuration in configuration parameter..
        /// </summary>
        public virtual ulong CurrentStoppingAcquisitionId
        {
            get { return _getCurrentStoppingAcquisitionConfigId.Invoke(); }
        }

        /// <summary>
        /// Gets the current ID of the NOT stopping acquisition configuration in configuration parameter..
        /// </summary>
        public virtual ulong CurrentNotStoppingAcquisitionId
        {
            get { return _getCurrentNotStoppingAcquisitionConfigId.Invoke(); }
        }

        ConfigurationBase IObservablePipelineConfiguration.CurrentConfiguration
        {
            get { return _currentPipelineConfiguration; }
        }

        /// <summary>
        /// Gets the current pipeline configuration.
        /// </summary>
        public virtual TotalFocusingMethodConfiguration CurrentConfiguration
        {
            get { return _currentPipelineConfiguration; }
        }

        /// <summary>
        /// Gets the velocities.
        /// </summary>
        public virtual IObservableReadOnlyDictionary<WaveType, IVelocity> Velocities
        {
            get { return _velocities; }
        }

        /// <summary>
        /// Gets the amplitude fidelity.
        /// </summary>
        public IBoundedValue<double> AmplitudeFidelity
        {
            get { return _amplitudeFidelity; }
        }

        /// <summary>
        /// Gets the Pci white noise filter settings.
        /// </summary>
        public IPciWhiteNoiseFilter PciWhiteNoiseFilter
        {
            get { return _pciWhiteNoiseFilter; }
        }

        /// <summary>
        /// Gets a value indicating the Root <see cref="ConnectorIdentifier"/>.
        /// </summary>
        public ConnectorIdentifier RootConnectorIdentifier
        {
            get { return _fullMatrixCaptureSettings.RootConnectorIdentifier; }
        }

        public virtual ProbeAssemblyIdentifier ProbeAssemblyIdentifier
        {
            get { return _fullMatrixCaptureSettings.ProbeAssemblyIdentifier; }
        }

        public virtual Technology GroupTechnology
        {
            get { return Technology.FullMatrixCaptureUltrasound; }
        }

        public virtual Technology ConnectorTechnology
        {
            get { return Technology.PhasedArrayUltrasound; }
        }

        /// <summary>
        /// Gets the sizing.
        /// </summary>
        public ISizing Sizing
        {
            get { return _sizing; }
        }

        /// <summary>
        /// Gets contexts geometrics position on the two axes of the image. The top-left corner
        /// of the plot is the origin, and the bottom-right is the end
        /// of the axes. The size on both axes is the same. For square pixels, all dimensions
        /// must be equals.
        /// </summary>
        public IReadOnlyDictionary<uint, FoundationCLI.Geometry3D.LineSegment> ContextPositions
        {
            // Comes from the current pipeline configuration, which Dispose sets to null.
            get { return CurrentConfiguration.ContextPositions; }
        }

        /// <summary>
        /// Null until UpdateContextPositionsRasterAtIndex has run. After that it holds the
        /// positions built from the raster contexts.
        /// </summary>
        public IReadOnlyDictionary<uint, FoundationCLI.Geometry3D.LineSegment> ContextPositionsRaster { get; private set; }

        /// <summary>
        /// Indicates whether the Aim should be updated when a delay is changed.
        /// </summary>
        internal bool UpdateAimOnChange { get; set; }

        /// <summary>
        /// Gets or sets the calculator updater.
        /// </summary>
        internal ITfmCalculatorUpdater CalculatorUpdater { get; set; }

        /// <summary>
        /// Gets or sets the calculator.
        /// </summary>
        internal ITfmCalculator Calculator
        {
            get { return _calculator; }
            set
            {
                // Keeps the Aim updater pointed at the same calculator. SetSpecimen assigns it
                // again after replacing the updater.
                _calculator = value;
                _aimUpdater.Calculator = value;
            }
        }

        internal IInternalTotalFocusingMethodGroupGain InternalGroupGain
        {
            get { return _groupGain; }
        }

        /// <summary>
        /// Gets a value indicating the properties of the specimen.
        /// </summary>
        public ISpecimen Specimen
        {
            get { return _specimen; }
        }

        /// <summary>
        /// Gets the gates.
        /// </summary>
        public IReadOnlyList<IBoxGate> Gates
        {
            get { return _boxGates.Gates; }
        }

        /// <summary>
        /// Gets the gate A.
        /// </summary>
        public IBoxGate GateA
        {
            get { return _boxGates.GateA; }
        }

        /// <summary>
        /// Gets the gate B.
        /// </summary>
        public IBoxGate GateB
        {
            get { return _boxGates.GateB; }
        }

        /// <summary>
        /// Gets the gate A.
        /// </summary>
        public IEditableBoxGate EditableBoxGateA
        {
            get { return _boxGates.GateA; }
        }

        /// <summary>
        /// Gets the gate B.
        /// </summary>
        public IEditableBoxGate EditableBoxGateB
        {
            get { return _boxGates.GateB; }
        }

        /// <summary>
        /// Gets the BoxGates. Same as Gates. Used by the DTO Builder.
        /// </summary>
        public BoxGates BoxGates
        {
            get { return _boxGates; }
        }

        /// <summary>
        /// Gets the uncalibrated area.
        /// </summary>
        public IUncalibratedArea UncalibratedArea
        {
            get { return _uncalibratedArea; }
        }

        /// <summary>
        /// Gets the uncalibrated area.
        /// </summary>
        public IEditableUncalibratedArea EditableUncalibratedArea
        {
            get { return _uncalibratedArea; }
        }

        /// <summary>
        /// Gets the Calibration state.
        /// </summary>
        public IInternalCalibrationState InternalCalibrationState
        {
            get { return _calibrationState; }
        }

        /// <summary>
        /// Gets the type of matrix.
        /// </summary>
        public FormationType FormationType
        {
            get { return FormationType.Atom; }
        }

        /// <summary>
        /// Gets the number of context for this group.
        /// </summary>
        public int ContextsCount
        {
            // Counts through Contexts, which sorts and copies the collection on every call.
            get { return Contexts.Count; }
        }

        public bool CanEditBeamPositioningScanOffset()
        {
            return false;
        }

        public double GetScanOffsetPrecision()
        {
            return 0.01;
        }

        /// <summary>
        /// Gets the VSA editable firing law.
        /// </summary>
        public IEditableVsaFiringLaw EditableVsaFiringLaw
        {
            get { return _vsaFiringLaw; }
        }

        /// <summary>
        /// Gets the VSA firing law.
        /// </summary>
        public IVsaFiringLaw VsaFiringLaw
        {
            get { return _vsaFiringLaw; }
        }

        /// <summary>
        /// Get the MatrixCaptureType.
        /// </summary>
        public MatrixCaptureType MatrixCaptureType
        {
            get { return _fullMatrixCaptureSettings.MatrixCaptureType; }
        }
        
        public TfmDataSource DataSource
        {
            get { return _dataSource; }
            set
            {
                // The same value returns early with no events. A new value raises
                // DataSourceChanged first and then the global setup-changed notification.
                if (value == _dataSource)
                {
                    return;
                }

                _dataSource = value;
                DataSourceChanged?.Invoke(value);
                _setupChangedEventRaiser.RaiseSetupChangedEvent();
            }
        }

        public ICurrentColumnUpdater CurrentColumnUpdater { get; set; }

        private bool BindGateToZoneInIndex
        {
            // Gates follow the zone along the index axis only for the LinearAtZero inspection
            // type. OnInspectionTypeChanged pushes this value to the gates when the type changes.
            get { return _globalDataArea.InspectionType == InspectionType.LinearAtZero; }
        }

        internal TotalFocusingMethodContextGroup(
            ITotalFocusingMethodComputationZone computationZone)
        {
            // Lightweight instance that holds only the configuration builder and gates built
            // around the given zone, with no setup-changed raiser and no owner. All other fields
            // stay at their defaults.
            _totalFocusingMethodConfigurationBuilder = new TotalFocusingMethodConfigurationBuilder(this);

            _boxGates = new BoxGates(computationZone, null, null, false);
        }

        internal TotalFocusingMethodContextGroup(
            GroupIdentifier groupId,
            ConfigurationParameter configParam,
            IInternalDataFileArea dataArea,
            IDataPipelineScopeFactory dataPipelineScopeableFactory,
            DeviceCapabilities deviceCapabilities,
            IFullMatrixCaptureSettings fullMatrixCaptureSettings,
            INotificationLock notificationLock,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            ComputationZoneUpdateStrategy strategy,
            Specimen.Specimen specimen,
            IProbePositioning probePositioning,
            double probeFrequency,
            State currentState,
            ProbeConfigurationType probeConfigurationType,
            bool disableCalculatorServices = true)
        {
            // Specimen and notification lock are checked first because many values built below use
            // them. The other arguments are stored without checks.
            _specimen = specimen ?? throw new ArgumentNullException("specimen");
            _notificationLock = notificationLock ?? throw new ArgumentNullException("notificationLock");
            _globalDataArea = dataArea;
            _totalFocusingMethodConfigurationBuilder = new TotalFocusingMethodConfigurationBuilder(this);
            _configParams = configParam;
            _dataPipelineScopeableFactory = dataPipelineScopeableFactory;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            _probeFrequency = probeFrequency;
            _probeConfigurationType = probeConfigurationType;
            _fullMatrixCaptureSettings = fullMatrixCaptureSettings;
            _fullMatrixCaptureSettingsValue = new ObservableValueBuilder<IFullMatrixCaptureSettings>
                {
                    NotificationLock = _notificationLock
                }
                .SetValue(() => _fullMatrixCaptureSettings, SetFullMatrixCaptureSettings)
                .BuildResult("FullMatrixCaptureSettings in TotalFocusingMethodContextGroup ctor");
            GroupIdentifier = groupId;
            DeviceCapabilities = deviceCapabilities;
            _areContextsUpToDate = false;
            _shouldUpdateComputationZoneFromAmplitudeFidelity = true;
            _isEnvelopeEnabled = true;
            var tfmCapabilities = DeviceCapabilities.FullMatrixCaptureCapabilities.TotalFocusingMethodCapabilities;
            var stateConstraints = configParam.DataProgramming.Capabilities.Constraints;
            // Throws NotSupportedException before anything else is built unless the probe skew is
            // 90 or 270 degrees. Only the two translations are used here; the rotation output is
            // not used by the constructor.
            GetTransformation(probePositioning, out double probeTranslationAlongScanAxis, out double probeTranslationAlongIndexAxis, out double rotation);
            ComputationZoneInternal = new TotalFocusingMethodComputationZone(
                stateConstraints,
                deviceCapabilities,
                _notificationLock,
                strategy,
                specimen,
                probeTranslationAlongScanAxis,
                probeTranslationAlongIndexAxis,
                GetComputationZoneStatus,
                OnComputationZoneChanged);

            // The factory's service switch is set from the flag before Create, so the updater for
            // this group is created under that setting.
            TfmCalculatorUpdater.Factory.DisableCalculatorServices(disableCalculatorServices);
            CalculatorUpdater = TfmCalculatorUpdater.Factory.Create(specimen);

            IndexOffset = probePositioning.IndexOffset;

            // Requires the concrete Fmc settings type and at least one available pulser, since
            // First() throws on an empty sequence. This element is both the initial first pulser
            // and its lower bound.
            var firstElement = ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailablePulsers.First();

            // The aperture starts at its maximum: the smaller of the device capability and the
            // available pulser count, e.g. capability 64 with 128 available pulsers gives 64. It
            // must be built before _firstPulser because GetMaxFirstPulser and GetLastPulserValue
            // read _pulserAperture.Value.
            _pulserAperture = ValueBuilderPool
                .Instance
                .GetBoundedValueBuilderInstance<int>(null, ".ctor")
                .SetValue(GetMaxPulserAperture())
                .SetCallback(OnPulserApertureChanged)
                .SetFullBoundary(1, GetMaxPulserAperture())
                .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(PulserAperture)}");

            // The upper bound is last available + 1 - aperture. With pulsers 0..63 and an aperture
            // of 64 that bound is 0, so the full aperture leaves a single starting position.
            _firstPulser = ValueBuilderPool
                .Instance
                .GetBoundedValueBuilderInstance<int>(null, ".ctor")
                .SetValue((int)firstElement)
                .SetCallback(OnFirstPulserChanged)
                .SetFullBoundary((int)firstElement, GetMaxFirstPulser())
                .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(FirstPulser)}");

            _lastPulser = ValueBuilderPool
                .Instance
                .GetBoundedValueBuilderInstance<int>(null, ".ctor")
                .SetDelegatedBoundary(() => 0, () => 256)
                .SetValue(GetLastPulserValue())
                .BuildResult();

            // Read-only at start. SetInspectionTechnique and ApplySetup unlock it only when
            // DebugOptions allows editable receivers and the technique is not pulse-echo.
            _receiverAperture = ValueBuilderPool
               .Instance
               .GetBoundedValueBuilderInstance<int>(null, ".ctor")
               .SetValue(GetMaxReceiverAperture())
               .SetReadOnly(true)
               .SetCallback(OnReceiverApertureChanged)
               .SetFullBoundary(1, GetMaxReceiverAperture())
               .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(ReceiverAperture)}");

            // The backing field is set before _firstReceiver is built because the bounded value
            // reads it through GetFirstReceiver, and GetLastReceiverValue below depends on it as
            // well.
            _firstReceiverValue = GetMinimumFirstReceiver();
            _firstReceiver = ValueBuilderPool
               .Instance
               .GetBoundedValueBuilderInstance<int>(null, ".ctor")
               .SetValue(GetFirstReceiver, SetFirstReceiver)
               .SetReadOnly(true)
               .SetDelegatedBoundary(GetMinimumFirstReceiver, GetMaxFirstReceiver)
               .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(FirstReceiver)}");

            _lastReceiver = ValueBuilderPool
               .Instance
               .GetBoundedValueBuilderInstance<int>(null, ".ctor")
               .SetDelegatedBoundary(() => 0, () => 256)
               .SetValue(GetLastReceiverValue())
               .BuildResult();

            _pulsers = new LocalObservableList<uint>(_notificationLock);
            _receivers = new LocalObservableList<uint>(_notificationLock);
            // Both lists must exist before either call, because OnPulsersChanged compares
            // _receivers with _pulsers. With triggerEvent false, receiver mirroring,
            // PulsersChanged and the Aim request are skipped, but ChangePulsers still pushes
            // active elements into the CalculatorUpdater created above.
            UpdatePulsers(_firstPulser.Value, _pulserAperture.Value, false);
            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value, false);

            _rectificationType = new ChoiceValueBuilder<RectificationType>
                {
                    NotificationLock = _notificationLock
                }
                .SetValue(Minoza.BusinessCore.RectificationType.NoRectification)
                .SetAvailableItemsLocal(((RectificationType[])Enum.GetValues(typeof(RectificationType))).Cast<RectificationType>())
                .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(RectificationType)}");

            var indexOffsetsCount = ComputationZoneInternal.IndexOffsetCount.Value;
            _referenceContextId = new BoundedValueBuilder<int>
                {
                    NotificationLock = _notificationLock
                }
                .SetFullBoundary(0, indexOffsetsCount)
                .SetValue(0)
                .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(ReferenceContextId)}");

            _groupGain = TotalFocusingMethodGroupGain.Create(
                tfmCapabilities.GainResolution,
                _configParams,
                GroupIdentifier,
                _notificationLock,
                currentState);

            _velocities = new ObservableDictionary<WaveType, IVelocity>();
            _waveTypesInReception = new LocalObservableList<WaveType>(_notificationLock);
            _waveTypesInTransmission = new LocalObservableList<WaveType>(_notificationLock);

            // Pulse-echo is set before UpdateWaveTypes(true), which then swaps one Longitudinal
            // entry into each list directly, without calculator or fidelity work. _velocities is
            // still empty at this point.
            InspectionTechnique = TfmInspectionTechnique.PulseEcho;
            UpdateWaveTypes(true);

            // Both counts start at 0 and are read-only. UpdateNumberOfPointsPerWavelength writes
            // them once velocities and a zone step exist.
            _numberOfPointsPerLongitudinalWavelength = new BoundedValueBuilder<double>()
                .SetUnitType(UnitType.Null)
                .SetFullBoundary(0, tfmCapabilities.CountInIndexComputationZoneInterval.UpperBoundary)
                .SetValue(0)
                .SetFixedResolution(0.1)
                .SetReadOnly(true)
                .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(NumberOfPointsPerLongitudinalWavelength)}");

            _numberOfPointsPerTransverseWavelength = new BoundedValueBuilder<double>()
                .SetUnitType(UnitType.Null)
                .SetFullBoundary(0, tfmCapabilities.CountInIndexComputationZoneInterval.UpperBoundary)
                .SetValue(0)
                .SetFixedResolution(0.1)
                .SetReadOnly(true)
                .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(NumberOfPointsPerTransverseWavelength)}");

            // Percentage from 1 to 100 in steps of 0.1, starting at 80. The same value object is
            // handed to the Sizing built below.
            _referenceAmplitude = new BoundedValueBuilder<double>
                {
                    NotificationLock = notificationLock
                }
                .SetUnitType(UnitType.Percentage)
                .SetFullBoundary(1, 100)
                .SetFixedResolution(0.1)
                .SetValue(80)
                .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(ReferenceAmplitude)}");

            _pciWhiteNoiseFilter = new PciWhiteNoiseFilter(_fullMatrixCaptureSettings.Pulsers, _fullMatrixCaptureSettings.Receivers);

            _contexts = new TotalFocusingMethodContextCollection(DeviceCapabilities);
            _contextsRaster = new TotalFocusingMethodContextCollection(deviceCapabilities);

            // First context build: nothing is up to date yet and no setup is being applied, so the
            // full grid is created here inside a pipeline-configuration scope.
            UpdateContexts();

            IntervalTimeOfFlightInTransmission = new Interval(double.MinValue, double.MaxValue);
            IntervalTimeOfFlightInReception = new Interval(double.MinValue, double.MaxValue);

            // An Aim exists only when calculator services are enabled. With services disabled, the
            // Aim-related methods in this class find _aim null and do nothing.
            if (!disableCalculatorServices)
            {
                CreateAim();
                _aimUpdater = new AimUpdater(this, Calculator, _aim, probePositioning);
                _aim.Updater = _aimUpdater;
            }
            else
            {
                _aimUpdater = new AimUpdater(this, Calculator, null, probePositioning);
            }

            _isScattererDirectionalValue = false;
            // Directivity and angle keep their state in plain fields, read and written through
            // delegates, so their setters can request an Aim update.
            _isScattererDirectionalObservableValue = new ObservableValueBuilder<bool>
                {
                    NotificationLock = _notificationLock
                }
                .SetValue(() => _isScattererDirectionalValue, SetScattererDirectional)
                .BuildResult("IsScattererDirectional in TotalFocusingMethodContextGroup ctor");

            _scattererAngleValue = 0;
            _scattererAngle = new BoundedValueBuilder<double>()
                .SetUnitType(UnitType.PlaneAngle)
                .SetFullBoundary(-180, 180)
                .SetValue(() => _scattererAngleValue, SetScattererAngle)
                .SetFixedResolution(0.1)
                .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(ScattererAngle)}");

            // Read-only to users. UpdateAmplitudeFidelity lifts the flag just long enough to write
            // the calculated value.
            _amplitudeFidelity = new BoundedValueBuilder<double>
                {
                    NotificationLock = _notificationLock
                }
                .SetValue(0)
                .SetReadOnly(true)
                .SetUnitType(UnitType.Decibel)
                .BuildResult($"{nameof(TotalFocusingMethodContextGroup)}.{nameof(AmplitudeFidelity)}");

            _cachedColumnIDsForDataProgramming = new List<uint>();

            _calibrationState = new CalibrationState(_configParams, null, null, null, null, null, null, GroupGain);

            _sizing = new Sizing(Technology.FullMatrixCaptureUltrasound, null, null, RectificationType.Value, null, ReferenceAmplitude, null);

            // With services disabled, a NullCalculatorParametersBackupFactory is used instead of a
            // factory bound to this group.
            _calculatorParametersBackupFactory = CreateCalculatorParametersBackupFactory(disableCalculatorServices);

            // IDs are read through delegates when they are needed, so each pipeline event carries
            // the configuration parameter's ID at the moment it is raised.
            _getCurrentStoppingAcquisitionConfigId = () => _configParams.GetCurrentStoppingAcquisitionConfigurationId();
            _getCurrentNotStoppingAcquisitionConfigId = () => _configParams.GetCurrentNotStoppingAcquisitionConfigurationId();
            _groupDataArea = new GroupDataArea(
                dataArea,
                probePositioning.ScanOffset,
                probePositioning.IndexOffset,
                () => 0);
            // Built after UpdateContexts so the first configuration reflects the context grid
            // created above.
            _currentPipelineConfiguration = _totalFocusingMethodConfigurationBuilder.CreatePipelineConfiguration();

            // Gates are built after the zone and receive the setup-changed raiser and this group,
            // together with the current binding rule and state.
            _boxGates = new BoxGates(
                ComputationZoneInternal,
                _setupChangedEventRaiser,
                this,
                BindGateToZoneInIndex,
                currentState);

            _uncalibratedArea = new UncalibratedArea(ComputationZoneInternal);

            // The law gets UpdateVsaCalculatorParametersAndUpdateAim as its callback, which
            // refreshes the calculator's VSA inputs and may request an Aim update.
            _vsaFiringLaw = new VsaFiringLaw.VsaFiringLaw(_fullMatrixCaptureSettings.GetMaximumFiringLawQuantity(), UpdateVsaCalculatorParametersAndUpdateAim);

            _phaseCoherenceConfigurationBackup = new PhaseCoherenceConfigurationBackup();

            VsaDelays = new List<List<double>>();

            // The backup starts as the opposite envelope state with no TCG and a fresh
            // uncalibrated area. Input subscriptions are attached last, once every subscribed
            // value exists.
            ClearPhaseCoherenceBackup();
            SubscribeToInputChanges();
        }

        /// <summary>
        /// Check if Phased coherency mode is enabled.
        /// </summary>
        /// <returns> True if TFM is in phased coherency mode.</returns>
        public bool IsPhasedCoherenceEnabled()
        {
            // Reads the gain object's phase flag, which UpdateTfmMode sets before _tfmMode.
            // IsPhaseCoherenceEnabled derives from TfmMode instead.
            return _groupGain.IsPhaseCoherenceEnabled;
        }

        /// <summary>
        /// Update DataProducer.LogicalToPhysicalSetups
        /// Returns the programmed column IDs.
        /// </summary>
        public List<uint> UpdateDataProducer(uint firstColumnId)
        {
            // A new list is created rather than clearing the old one, so a list returned by an
            // earlier call stays unchanged. The new list becomes the cache that ProgramTcg uses.
            _cachedColumnIDsForDataProgramming = new List<uint>();
            var ids = new HashSet<uint>(Receivers);
            var ordered = _contexts.Keys.OrderBy(k => k);

            // Columns follow ascending context IDs, while coefficients follow rotation order.
            // Example: three contexts, rotation 180 and firstColumnId 10 give columns 10, 11 and
            // 12 fed with the coefficients of contexts 2, 1 and 0.
            using (var orderedEnumerator = OrderContextIDsFromRotation(ContextCollection, ComputationZoneInternal.Rotation).GetEnumerator())
            {
                // Firing IDs are pulser element numbers, or 0..BeamQuantity-1 in VSA mode. The
                // receiver set is the current TFM receivers.
                var firingIds = GetFiringIds();
                foreach (uint key in ordered)
                {
                    ProgramContext(firstColumnId, key, orderedEnumerator, firingIds, ids, _cachedColumnIDsForDataProgramming);
                }
            }

            return _cachedColumnIDsForDataProgramming;
        }

        public void UpdateDataSource()
        {
            // Only moves away from the gate source. With gate A enabled, the current source is
            // left as it is.
            if (!GateA.Enabled)
            {
                DataSource = TfmDataSource.BF;
            }
        }

        /// <summary>
        /// Extract setups from the current TotalFocusingMethodContextGroup. Cannot be null.
        /// </summary>
        /// <returns>An instance of TotalFocusingMethodContextGroupSetups.</returns>
        public TotalFocusingMethodContextGroupSetups ExtractSetup()
        {
            // Contexts are rebuilt first if they are stale, so the saved context setups match the
            // current zone.
            UpdateContexts();
            // The VSA law and delays are saved only in VirtualSourceAperture mode. White-noise
            // filtering is saved as enabled only in phased mode, and the envelope flag is saved
            // raw, not through the phased-masking getter.
            return new TotalFocusingMethodContextGroupSetups
            {
                Identifier = (int)ID,
                IndexOffset = IndexOffset.Value,
                ContextSetups = _contexts.Values
                    .Select(context => context.ExtractSetup())
                    .ToList(),
                ComputationZoneSetup = ComputationZoneInternal.ExtractSetup(),
                HasAReferenceGain = _groupGain.ExtractHasReferenceGain(),
                ReferenceGain = GroupGain.ReferenceGain.Value,
                FullMatrixCaptureSettingsIdentifier = (int)_fullMatrixCaptureSettings.ID,
                FirstPulser = _firstPulser.Value,
                PulserAperture = _pulserAperture.Value,
                FirstReceiver = _firstReceiverValue,
                ReceiverAperture = _receiverAperture.Value,
                RectificationType = RectificationType.Value.Convert(),
                WaveTypesInTransmission = _waveTypesInTransmission.Select(x => x.Convert()).ToList(),
                WaveTypesInReception = _waveTypesInReception.Select(x => x.Convert()).ToList(),
                InspectionTechnique = InspectionTechnique.Convert(),
                Gain = _groupGain.ExtractAcquisitionGain(),
                SoftGain = GroupGain.SoftGain.Value,
                SoundVelocities = _velocities.Select(v => new SoundVelocitySetup
                {
                    WaveType = v.Key.Convert(),
                    TotalVelocity = v.Value.TotalVelocity.Value,
                })
                    .ToList(),
                ScattererAngle = _scattererAngle.Value,
                IsScattererDirectional = IsScattererDirectional.Value,
                ComplianceSetup = _sizing.InternalCompliance.ExtractSetup(),
                ReferenceAmplitude = _referenceAmplitude.Value,
                IsTcgCalibrated = _calibrationState.TimeCorrectedGainCalibrated.Value,
                UncalibratedArea = _uncalibratedArea.ExtractSetup(),
                GateSetups = _boxGates.ExtractSetup(),
                DataSource = _dataSource.Convert(),
                PhaseCoherenceBackup = _phaseCoherenceConfigurationBackup.ExtractSetup(),
                VsaFiringLaw = _fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.VirtualSourceAperture ? _vsaFiringLaw.ExtractSetup() : null,
                VsaLaws = _fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.VirtualSourceAperture
                    ? ConvertVsaDelaysToLaws(VsaDelays)
                    : null,
                WhiteNoiseFilterEnabled = IsPhaseCoherenceEnabled && PciWhiteNoiseFilter.IsEnabled,
                WhiteNoiseFilterQuantile = PciWhiteNoiseFilter.Quantile,
                TfmMode = TfmMode.Convert(),
                IsEnvelopeEnabled = _isEnvelopeEnabled,
                UseMaterialAttenuationCoefficientsForAim = _useMaterialAttenuationCoefficientsForAim
            };
        }

        /// <summary>
        /// Apply setup to the current TotalFocusingMethodContextGroup. Cannot be null.
        /// </summary>
        /// <param name="newSetup">The new setup of the TotalFocusingMethodContextGroup.</param>
        public void ApplySetup(TotalFocusingMethodContextGroupSetups newSetup)
        {
            // While this flag is set, UpdateContexts does nothing, so the value changes below
            // cannot rebuild contexts from a half-applied setup.
            _isApplyingSetup = true;

            // Velocities are applied before the zone and wave types, so later fidelity and
            // calculator updates read the loaded speeds. Only wave types already present in
            // _velocities are updated.
            ApplyVelocitySetups(newSetup.SoundVelocities);

            ComputationZoneInternal.ApplySetup(newSetup.ComputationZoneSetup);

            _rectificationType.SetValue(newSetup.RectificationType.Convert());

            InspectionTechnique = newSetup.InspectionTechnique.Convert();

            // Pulser and receiver guards are cleared while aperture and first element are set, so
            // their callbacks do not rebuild lists from one new and one old value. The lists are
            // rebuilt once below.
            _needToUpdatePulsers = false;
            _pulserAperture.SetValue(newSetup.PulserAperture);
            _firstPulser.SetValue(newSetup.FirstPulser);
            _needToUpdatePulsers = true;

            _needToUpdateReceivers = false;
            _receiverAperture.SetValue(newSetup.ReceiverAperture);
            _firstReceiver.SetValue(newSetup.FirstReceiver);
            _needToUpdateReceivers = true;

            // triggerEvent false skips receiver mirroring, PulsersChanged, ReceiversChanged and
            // the Aim request, so the loaded receiver values are not overwritten from the pulsers.
            UpdatePulsers(_firstPulser.Value, _pulserAperture.Value, false);
            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value, false);
            _waveTypesInTransmission.Clear();
            _waveTypesInTransmission.AddRange(newSetup.WaveTypesInTransmission.Select(x => x.Convert()));
            _waveTypesInReception.Clear();
            _waveTypesInReception.AddRange(newSetup.WaveTypesInReception.Select(x => x.Convert()));
            // The gain's phase coherence comes from the setup's mode, because _tfmMode is only
            // assigned further down.
            _groupGain.ApplySetup(newSetup.Gain, newSetup.HasAReferenceGain, newSetup.ReferenceGain, newSetup.TfmMode == Setup.Enums.TfmMode.Phased);
            GroupGain.SetSoftGain(newSetup.SoftGain);
            IsScattererDirectional.Value = newSetup.IsScattererDirectional;
            _scattererAngle.SetValue(newSetup.ScattererAngle);
            _referenceAmplitude.SetValue(newSetup.ReferenceAmplitude);
            UpdateNumberOfPointsPerWavelength();
            _sizing.InternalCompliance.ApplySetup(newSetup.ComplianceSetup);
            // Contexts are marked stale for the rebuild after _isApplyingSetup is lifted. The
            // fidelity-driven step update is turned off so the loaded zone step is not recomputed.
            _areContextsUpToDate = false;
            _shouldUpdateComputationZoneFromAmplitudeFidelity = false;
            // Receivers become editable only with the debug option on and a technique other than
            // pulse-echo.
            _firstReceiver.IsReadOnly = !DebugOptions.AreTFMReceiversEditable || InspectionTechnique == TfmInspectionTechnique.PulseEcho;
            _receiverAperture.IsReadOnly = !DebugOptions.AreTFMReceiversEditable || InspectionTechnique == TfmInspectionTechnique.PulseEcho;
            _calibrationState.SetTimeCorrectedGainCalibrated(newSetup.IsTcgCalibrated);
            _uncalibratedArea.ApplySetup(newSetup.UncalibratedArea);
            _boxGates.ApplySetup(newSetup.GateSetups, BindGateToZoneInIndex);
            // Data source and mode go straight to their fields: no DataSourceChanged, no
            // TfmModeChanged and no TCG swap through UpdateTfmMode. TCG is restored from the setup
            // below.
            _dataSource = newSetup.DataSource.Convert();

            _tfmMode = newSetup.TfmMode.Convert();
            _isEnvelopeEnabled = newSetup.IsEnvelopeEnabled;
            UpdateAmplitudeFidelity();

            // VSA data is loaded only in VSA mode; in other modes VsaDelays keeps its previous
            // content.
            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.VirtualSourceAperture)
            {
                _vsaFiringLaw.ApplySetup(newSetup.VsaFiringLaw);
                VsaDelays = ConvertLawsToVsaDelays(newSetup.VsaLaws);
            }
            _isApplyingSetup = false;

            // Contexts are rebuilt now that _isApplyingSetup is false, and then each context gets
            // its saved sizing curve. If the curve count differs from the context count,
            // ApplyTcgFromSetup clears the TCG instead.
            UpdateContexts();
            ApplyTcgFromSetup(newSetup.ContextSetups.Select(contextSetup => contextSetup.SizingCurve).ToArray());

            _phaseCoherenceConfigurationBackup.ApplySetup(newSetup.PhaseCoherenceBackup);

            PciWhiteNoiseFilter.IsEnabled = newSetup.WhiteNoiseFilterEnabled;
            PciWhiteNoiseFilter.Quantile = newSetup.WhiteNoiseFilterQuantile;

            // Written to the field, not the property, so the calculator's attenuation coefficients
            // and the Aim are not touched here.
            _useMaterialAttenuationCoefficientsForAim = newSetup.UseMaterialAttenuationCoefficientsForAim;
        }

        /// <summary>
        /// Copies the configuration from the given Group.
        /// </summary>
        /// <param name="otherGroup">Group to copy from.</param>
        public void CopyConfigurationFrom(TotalFocusingMethodContextGroup otherGroup)
        {
            // The zone is copied first and the delay grid refreshed from it, because later steps,
            // including the context recreation in SwapContexts, read the zone.
            ComputationZoneInternal.CopyFrom(otherGroup.ComputationZone);
            UpdateGridInformationForDelays();
            _rectificationType.SetValue(otherGroup.RectificationType.Value);
            IsScattererDirectional.Value = otherGroup.IsScattererDirectional.Value;
            // The angle is copied only when the source is directional; otherwise this group keeps
            // its own angle.
            if (IsScattererDirectional.Value)
            {
                _scattererAngle.SetValue(otherGroup.ScattererAngle.Value);
            }

            // The data source is assigned without DataSourceChanged. The receiver read-only flags
            // here depend only on the technique and not on the debug option that
            // SetInspectionTechnique and ApplySetup also check.
            _dataSource = otherGroup.DataSource;
            InspectionTechnique = otherGroup.InspectionTechnique;
            _receiverAperture.IsReadOnly = InspectionTechnique == TfmInspectionTechnique.PulseEcho;
            _firstReceiver.IsReadOnly = InspectionTechnique == TfmInspectionTechnique.PulseEcho;

            // The pulser guard is off while both pulser values change. The receiver aperture is
            // set under its guard, and the first receiver is copied into the field with only a
            // property notification, so no intermediate lists are built.
            _needToUpdatePulsers = false;
            _pulserAperture.SetValue(otherGroup.PulserAperture.Value);
            _firstPulser.SetValue(otherGroup.FirstPulser.Value);
            _needToUpdatePulsers = true;

            _needToUpdateReceivers = false;
            _receiverAperture.SetValue(otherGroup.ReceiverAperture.Value);
            _needToUpdateReceivers = true;
            _firstReceiverValue = otherGroup.FirstReceiver.Value;
            _firstReceiver.NotifyValuePropertyChanged();

            _referenceAmplitude.SetValue(otherGroup.ReferenceAmplitude.Value);
            // With events on, UpdatePulsers may mirror the receivers from the pulsers and
            // overwrite the copied first receiver before UpdateReceivers rebuilds the receiver
            // list from the resulting value.
            UpdatePulsers(_firstPulser.Value, _pulserAperture.Value);
            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value);

            SetWaveTypes(otherGroup.WaveTypesInTransmission, otherGroup.WaveTypesInReception);
            UpdateRayInformation();
            // The mode is copied into the field without UpdateTfmMode. The gain gets the source's
            // phase flag below, and white-noise settings are copied only when that flag is on.
            _tfmMode = otherGroup.TfmMode;
            var isPhasedCoherenceEnable = otherGroup.IsPhasedCoherenceEnabled();
            if (isPhasedCoherenceEnable)
            {
                _pciWhiteNoiseFilter.CopyValuesFrom(otherGroup.PciWhiteNoiseFilter);
            }

            _groupGain.ApplySetup(
                otherGroup.InternalGroupGain.ExtractAcquisitionGain(),
                otherGroup.InternalGroupGain.ExtractHasReferenceGain(),
                otherGroup.GroupGain.ReferenceGain.Value,
                isPhasedCoherenceEnable);

            // Contexts are recreated at the source's IDs and offsets and get copies of the
            // source's context setups. The pipeline configuration is then rebuilt without raising
            // configuration events.
            SwapContexts(otherGroup.Contexts);
            this._sizing.InternalCompliance.ApplySetup(otherGroup._sizing.InternalCompliance.ExtractSetup());
            _areContextsUpToDate = otherGroup._areContextsUpToDate;
            _shouldUpdateComputationZoneFromAmplitudeFidelity = otherGroup._shouldUpdateComputationZoneFromAmplitudeFidelity;
            _calibrationState.SetTimeCorrectedGainCalibrated(otherGroup.CalibrationState.TimeCorrectedGainCalibrated.Value);
            _uncalibratedArea.ApplySetup(otherGroup.EditableUncalibratedArea.ExtractSetup());
            _boxGates.ApplySetup(otherGroup.BoxGates.ExtractSetup(), BindGateToZoneInIndex, otherGroup.BoxGates.AreGatesInitializedToDefaultValues);
            _phaseCoherenceConfigurationBackup.CopyFrom(otherGroup._phaseCoherenceConfigurationBackup);
            _currentPipelineConfiguration = _totalFocusingMethodConfigurationBuilder.CreatePipelineConfiguration();
        }

        /// <summary>
        /// Set the values for the wave types in reception and in transmission.
        /// </summary>
        /// <param name="waveTypesInTransmission">Wave types in transmission.</param>
        /// <param name="waveTypesInReception">Wave types in reception.</param>
        public void SetWaveTypes(IReadOnlyList<WaveType> waveTypesInTransmission, IReadOnlyList<WaveType> waveTypesInReception)
        {
            // After both lists are swapped, the calculator's ray info is refreshed, fidelity is
            // recalculated (which clears TCG and the phase backup), the zone limits are adjusted
            // to the specimen, and an Aim update is requested when enabled.
            _waveTypesInTransmission.Swap(waveTypesInTransmission);
            _waveTypesInReception.Swap(waveTypesInReception);

            UpdateRayInformation();

            OnTFMAmplitudeFidelityParamsChanged();

            ComputationZoneInternal.AdjustZoneLimits(_specimen);

            if (UpdateAimOnChange)
            {
                RequestUpdateAim();
            }
        }

        /// <summary>
        /// Indicate if we can change the given type.
        /// </summary>
        /// <param name="formationType">Type we want to change to.</param>
        /// <returns>True if the change is possible. False otherwise.</returns>
        public bool CanChangeFormationTypeTo(FormationType formationType)
        {
            return true;
        }

        /// <summary>
        /// Action to execute what the longitudinal velocity is changed.
        /// </summary>
        /// <param name="sender">Object who called the action.</param>
        /// <param name="args">Event arguments.</param>
        protected void OnLongitudinalVelocityChanged(object sender, EventArgs args)
        {
            // Points per wavelength and fidelity are refreshed, and TCG cleared, even when
            // longitudinal waves are unused. The calculator and VelocitiesChanged see the change
            // only when a transmission or reception leg uses longitudinal waves.
            UpdateNumberOfPointsPerWavelength();
            OnTFMAmplitudeFidelityParamsChanged();

            if (_waveTypesInTransmission.Contains(WaveType.Longitudinal) || _waveTypesInReception.Contains(WaveType.Longitudinal))
            {
                CalculatorUpdater.SetLongitudinalVelocityInCalculatorParameters(Velocities[WaveType.Longitudinal].TotalVelocity.Value);
                VelocitiesChanged?.Invoke(sender, args);
            }
        }

        /// <summary>
        /// Action to execute when the shear velocity changes.
        /// </summary>
        /// <param name="sender">Object who called the action.</param>
        /// <param name="args">Event arguments.</param>
        protected void OnShearVelocityChanged(object sender, EventArgs args)
        {
            // Same flow as the longitudinal handler, for Shear. SetMaterial reattaches this
            // handler when it updates an existing shear velocity.
            UpdateNumberOfPointsPerWavelength();
            OnTFMAmplitudeFidelityParamsChanged();

            if (_waveTypesInTransmission.Contains(WaveType.Shear) || _waveTypesInReception.Contains(WaveType.Shear))
            {
                CalculatorUpdater.SetShearVelocityInCalculatorParameters(Velocities[WaveType.Shear].TotalVelocity.Value);
                VelocitiesChanged?.Invoke(sender, args);
            }
        }

        /// <summary>
        /// Update the delay calculator with information about Specimen and Probe.
        /// </summary>
        /// <param name="specimen">Specimen.</param>
        /// <param name="probe">Probe.</param>
        internal void UpdateCalculatorParameters(Specimen.Specimen specimen, IPhasedArrayProbe probe)
        {
            // Pushes every calculator input in one pass. The final VSA step reads the velocity of
            // the last transmission wave type, so _velocities must hold that type.
            CalculatorUpdater.UpdateConfigurationInformation(specimen, probe, _velocities);
            CalculatorUpdater.UpdateGridInformationForDelays(IndexOffset, specimen, ComputationZoneInternal);
            CalculatorUpdater.UpdateRayInformation(InspectionTechnique, _waveTypesInReception, _waveTypesInTransmission);
            CalculatorUpdater.UpdateActiveElements(_pulsers, _receivers);
            CalculatorUpdater.UpdateGridInformationForAim(specimen, probe);
            CalculatorUpdater.UpdateMatrixCaptureType(_fullMatrixCaptureSettings.MatrixCaptureType);
            UpdateVsaCalculatorParameters();
        }

        internal void SetVsaFiringLawDefaultParametersFromProbe(IPhasedArrayProbe probe)
        {
            _vsaFiringLaw.SetDefaultParametersFromProbe(probe);
        }

        /// <summary>
        /// Update the wedge information.
        /// </summary>
        /// <param name="probe">Probe.</param>
        internal void UpdateWedgeInformation(IPhasedArrayProbe probe)
        {
            if (_aim == null)
            {
                return;
            }

            // A missing wedge counts as a zero wedge angle; otherwise the angle is compared with 0
            // approximately.
            _aim.IsWedgeAngleZero = probe.Wedge != null ? BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe.Wedge.Angle, 0) : true;
        }

        /// <summary>
        /// Update information from the specimen and the probe.
        /// </summary>
        /// <param name="specimen">Specimen.</param>
        /// <param name="probe">Probe.</param>
        internal void UpdateConfigurationInformation(Specimen.Specimen specimen, IPhasedArrayProbe probe)
        {
            CalculatorUpdater.UpdateConfigurationInformation(specimen, probe, _velocities);
        }

        /// <summary>
        /// Update the information about the grid from the specimen and the computation zone.
        /// </summary>
        public void UpdateGridInformationForDelays()
        {
            CalculatorUpdater.UpdateGridInformationForDelays(IndexOffset, _specimen, ComputationZoneInternal);
        }

        /// <summary>
        /// Update information about the ray.
        /// </summary>
        public void UpdateRayInformation()
        {
            CalculatorUpdater.UpdateRayInformation(InspectionTechnique, _waveTypesInReception, _waveTypesInTransmission);
        }

        /// <summary>
        /// Update the information about the active elements.
        /// </summary>
        public void UpdateActiveElements()
        {
            CalculatorUpdater.UpdateActiveElements(_pulsers, _receivers);
        }

        /// <summary>
        /// Update the grid informations coming from the Specimen and the Probe.
        /// </summary>
        /// <param name="specimen"><see cref="Specimen"/></param>
        /// <param name="probe"><see cref="IPhasedArrayProbe"/></param>
        public void UpdateGridInformationForAim(Specimen.Specimen specimen, IPhasedArrayProbe probe)
        {
            CalculatorUpdater.UpdateGridInformationForAim(specimen, probe);
        }

        /// <summary>
        /// Set a new value for the probe frequency.
        /// </summary>
        /// <param name="probeFrequency">New probe frequency value.</param>
        internal void SetProbeFrequency(double probeFrequency)
        {
            // Frequency drives points per wavelength and the FMC pulser frequency. The fidelity
            // refresh afterwards clears TCG and the phase backup.
            _probeFrequency = probeFrequency;
            UpdateNumberOfPointsPerWavelength();
            ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).UpdatePulserFrequencyWithProbeFrequency(probeFrequency);
            OnTFMAmplitudeFidelityParamsChanged();
        }

        /// <summary>
        /// Updates the number of points per wavelength.
        /// </summary>
        public void UpdateNumberOfPointsPerWavelength()
        {
            // Both counts reset to 0 first, so a missing wave type reads as 0. Each count is
            // velocity / frequency / step. Example: 6000 / 5,000,000 = 0.0012; with a step of
            // 0.0003 in the same length unit that gives 4 points.
            _numberOfPointsPerLongitudinalWavelength.SetValue(0);
            _numberOfPointsPerTransverseWavelength.SetValue(0);

            if (_velocities.ContainsKey(WaveType.Longitudinal))
            {
                double wavelength = _velocities[WaveType.Longitudinal].TotalVelocity.Value / _probeFrequency;
                _numberOfPointsPerLongitudinalWavelength.SetValue(wavelength / ComputationZoneInternal.Step.Value);
            }

            if (_velocities.ContainsKey(WaveType.Shear))
            {
                double wavelength = _velocities[WaveType.Shear].TotalVelocity.Value / _probeFrequency;
                _numberOfPointsPerTransverseWavelength.SetValue(wavelength / ComputationZoneInternal.Step.Value);
            }
        }

        /// <summary>
        /// Creates a backup of the Configuration Parameters used in the delay calculator
        /// </summary>
        internal void BackupCalculatorParameters()
        {
            _calculatorParametersBackup = CreateCalculatorParametersBackup();
        }

        /// <summary>
        /// Sets the inspection technique.
        /// </summary>
        /// <param name="inspectionTechnique">Inspection technique.</param>
        public void SetInspectionTechnique(TfmInspectionTechnique inspectionTechnique)
        {
            // Wave types are rebuilt through SetWaveTypes rather than the initialising swap, so
            // the calculator, fidelity, zone limits and TCG all react to the new technique.
            InspectionTechnique = inspectionTechnique;
            UpdateWaveTypes(false);
            RaiseSetupChangedEvent(string.Empty, new PropertyChangedEventArgs("Value"));

            _receiverAperture.IsReadOnly = !DebugOptions.AreTFMReceiversEditable || InspectionTechnique == TfmInspectionTechnique.PulseEcho;
            _firstReceiver.IsReadOnly = !DebugOptions.AreTFMReceiversEditable || InspectionTechnique == TfmInspectionTechnique.PulseEcho;

            // When receivers may not be edited, the receiver aperture copies the pulser aperture
            // and the first receiver mirrors the first pulser. The guard is forced on for the
            // final UpdateReceivers, so the rebuild happens even if a caller had suppressed it,
            // and is then restored.
            if (!DebugOptions.AreTFMReceiversEditable || inspectionTechnique == TfmInspectionTechnique.PulseEcho)
            {
                bool updated = _needToUpdateReceivers;

                _needToUpdateReceivers = false;
                _receiverAperture.SetValue(_pulserAperture.Value);
                _needToUpdateReceivers = updated;

                SetFirstReceiverToFirstPulserMirrored();

                updated = _needToUpdateReceivers;
                _needToUpdateReceivers = true;
                UpdateReceivers(_firstReceiverValue, _receiverAperture.Value);
                _needToUpdateReceivers = updated;
            }
        }

        internal void OnProbePositioningChanged(ProbePositioningChangeEventArgs probePositioningChangeEventArgs)
        {
            KeepZoneMoveProbe(probePositioningChangeEventArgs);
        }

        /// <summary>
        /// Set the current specimen to update it calculator.
        /// </summary>
        /// <param name="specimen"><see cref="Specimen"/></param>
        public void SetSpecimen(Specimen.Specimen specimen)
        {
            // A new updater is created from the previous one. The zone and Aim then follow the
            // specimen, and the Aim updater is pointed at the current calculator.
            _specimen = specimen ?? throw new ArgumentNullException("specimen");
            CalculatorUpdater = TfmCalculatorUpdater.Factory.Create(specimen, CalculatorUpdater);
            ComputationZoneInternal.SetSpecimen(specimen);
            if (_aim != null)
            {
                _aim.Specimen = _specimen;
            }

            _aimUpdater.Calculator = _calculator;
        }

        /// <summary>
        /// Sets the material.
        /// </summary>
        /// <param name="material">Material.</param>
        public void SetMaterial(IMaterialClass material)
        {
            if (material == null)
            {
                throw new ArgumentNullException(nameof(material));
            }

            // A shear entry is dropped first when the material has none, so the loop below meets
            // only supported wave types.
            if (!material.HasShearVelocity.Value && _velocities.ContainsKey(WaveType.Shear))
            {
                _velocities.Remove(WaveType.Shear);
            }

            // Existing velocities are updated in place. Any key other than Shear or Longitudinal
            // throws NotSupportedException.
            foreach (WaveType waveType in _velocities.Keys)
            {
                if (waveType == WaveType.Shear)
                {
                    ((Velocity)_velocities[WaveType.Shear]).SetMaterial(material);
                    // After the material is set, the shear handler is attached once to the
                    // existing velocity.
                    _velocities[WaveType.Shear].TotalVelocity.PropertyChanged -= OnShearVelocityChanged;
                    _velocities[WaveType.Shear].TotalVelocity.PropertyChanged += OnShearVelocityChanged;
                }
                else if (waveType == WaveType.Longitudinal)
                {
                    ((Velocity)_velocities[WaveType.Longitudinal]).SetMaterial(material);
                }
                else
                {
                    throw new NotSupportedException("Unsupported WaveType");
                }
            }

            // Missing entries are created with their change handlers attached. Longitudinal is
            // always ensured; Shear is added only when the material supports it.
            if (!_velocities.ContainsKey(WaveType.Longitudinal))
            {
                _velocities[WaveType.Longitudinal] = new Velocity(material, WaveType.Longitudinal, null, _notificationLock);
                _velocities[WaveType.Longitudinal].TotalVelocity.PropertyChanged += OnLongitudinalVelocityChanged;
            }

            if (!_velocities.ContainsKey(WaveType.Shear) && material.HasShearVelocity.Value)
            {
                _velocities[WaveType.Shear] = new Velocity(material, WaveType.Shear, null, _notificationLock);
                _velocities[WaveType.Shear].TotalVelocity.PropertyChanged += OnShearVelocityChanged;
            }

            // Without shear support, every Shear leg in both lists becomes Longitudinal. Each
            // replacement is a collection change and so raises a setup-changed notification.
            if (!material.HasShearVelocity.Value)
            {
                for (int i = 0; i < _waveTypesInReception.Count; i++)
                {
                    if (_waveTypesInReception[i] == WaveType.Shear)
                    {
                        _waveTypesInReception[i] = WaveType.Longitudinal;
                    }
                }

                for (int i = 0; i < _waveTypesInTransmission.Count; i++)
                {
                    if (_waveTypesInTransmission[i] == WaveType.Shear)
                    {
                        _waveTypesInTransmission[i] = WaveType.Longitudinal;
                    }
                }
            }

            // These run after the lists are final, so fidelity sees the material's wave types; the
            // fidelity refresh also clears TCG.
            UpdateNumberOfPointsPerWavelength();
            OnTFMAmplitudeFidelityParamsChanged();
        }

        /// <summary>
        /// Dispose specific components.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Raise RequestUpdateAim on Aim.
        /// </summary>
        public void RequestUpdateAim()
        {
            // Does nothing when no Aim exists, which is the case with calculator services
            // disabled.
            _aim?.RequestUpdateAim();
        }

        public bool TryCalculateDelays(bool isOpeningDataFile, bool isApplyingSetup)
        {
            // Returns false without computing when a data file is being opened or when the inputs
            // match the last backup. A return of true means coefficients were recomputed.
            if (isOpeningDataFile || AreCoefficientsUpToDate)
            {
                if (isOpeningDataFile)
                {
                    PairCoefficients = new CalculatorCoefficients(); // must be set to ensure notify that TFM zone is locked
                }

                return false;
            }

            // VSA programming delays are kept when a setup being applied has already loaded them,
            // and recomputed otherwise. Outside VSA mode, CalculateVsaProgrammingDelays just
            // clears them.
            if (!isApplyingSetup || VsaDelays.Count == 0)
            {
                CalculateVsaProgrammingDelays();
            }

            CalculateCoefficientsDelays();

            return true;
        }

        /// <summary>
        /// Calculates the beam coefficients and updates IntervalTimeOfFlightInTransmission, IntervalTimeOfFlightInReception.
        /// </summary>
        public void CalculateCoefficientsDelays()
        {
            // Parameters go into the calculator first. In VSA mode the VSA inputs are refreshed
            // before the beam count is logged and VSA coefficients are computed.
            Calculator.SetParametersForGroup(this);

            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.VirtualSourceAperture)
            {
                UpdateVsaCalculatorParameters();
                uint beamQuantity = CalculatorParameters.VsaParameters.BeamQuantity;
                DiagnosticsLibrary.SendMessage(
                    LevelEnum.Info,
                    $"Computing PWI coefficients with {beamQuantity} beams.");
            }

            PairCoefficients = _fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.VirtualSourceAperture
                ? Calculator.CalculateCoefficientsVsaDelays(ID)
                : Calculator.CalculateCoefficientsTfmDelays(ID);

            // Min/max delays come from the coefficients just computed. The backup is taken last,
            // so AreCoefficientsUpToDate stays true until an input changes.
            var pairBoundsDelays = Calculator.CalculateMinMaxDelaysFromCoefficients(ID, PairCoefficients);

            // Now that the delays are computed, we can update the interval.
            Tuple<double, double> intervalTimeOfFlightInTransmission = pairBoundsDelays.GetBounds(DelayCalculatorCLI.TransmitReceiveMode.TransmissionMode);
            IntervalTimeOfFlightInTransmission = new Interval(
                                intervalTimeOfFlightInTransmission.Item1,
                                intervalTimeOfFlightInTransmission.Item2);

            Tuple<double, double> intervalTimeOfFlightInReception = pairBoundsDelays.GetBounds(DelayCalculatorCLI.TransmitReceiveMode.ReceptionMode);
            IntervalTimeOfFlightInReception = new Interval(
                                intervalTimeOfFlightInReception.Item1,
                                intervalTimeOfFlightInReception.Item2);

            BackupCalculatorParameters();
        }

        /// <summary>
        /// Calculates the programming delays for VSA.
        /// </summary>
        internal void CalculateVsaProgrammingDelays()
        {
            // Outside VSA this only clears VsaDelays and takes no backup. In VSA mode it replaces
            // the list with the calculator's result and takes a backup.
            Calculator.SetParametersForGroup(this);

            if (_fullMatrixCaptureSettings.MatrixCaptureType != MatrixCaptureType.VirtualSourceAperture)
            {
                VsaDelays.Clear();
                return;
            }

            UpdateVsaCalculatorParameters();
            var vsaDelays = Calculator.CalculateVsaProgrammingDelays(ID);
            VsaDelays = vsaDelays;
            BackupCalculatorParameters();
        }

        public void UpdateEnvelopeEnabled(bool envelopeEnabled)
        {
            // Flags a step recompute under AutoStep, recomputes fidelity, then swaps the current
            // TCG with the backup, so toggling the envelope twice brings the first TCG state back.
            if (ComputationZoneInternal.UpdateStrategy == UpdateStrategy.AutoStep)
            {
                _shouldUpdateComputationZoneFromAmplitudeFidelity = true;
            }

            _isEnvelopeEnabled = envelopeEnabled;
            UpdateAmplitudeFidelity();
            RestoreAndSwapPhaseCoherenceBackup();
        }

        public void OnStateChanged(State state)
        {
            _groupGain.OnStateChanged(state);
            _boxGates.OnStateChanged(state, _setupChangedEventRaiser);
        }

        /// <summary>
        /// Computes distance between two consecutive contexts according to axis scan and index offset.
        /// </summary>
        /// <returns>Distance in millimeter.</returns>
        public double GetDistanceBetweenTwoContextsInMillimeter()
        {
            return UnitUtils.Convert(
                ComputationZone.IndexOffsetStep.Value,
                ComputationZone.IndexOffsetStep.Unit,
                UnitType.Length);
        }

        /// <summary>
        /// Checks if the contexts of the group are compatible with the linear at zero inspection type.
        /// </summary>
        /// <returns>True if contexts are compatible, false otherwise.</returns>
        public bool IsLinearAtZeroCompatible()
        {
            return true;
        }

        /// <summary>
        /// Creates the tfm TCG calibration.
        /// </summary>
        /// <param name="envelopeGrabber">The envelope grabber.</param>
        /// <param name="unitSystem">The unit system.</param>
        /// <param name="clearEnvelope">The clear envelope callback.</param>
        /// <returns>A <see cref="ITfmTcgCalibration"/> object.</returns>
        public ITfmTcgCalibration CreateTcgCalibration(ICalibrationEnvelopeGrabber envelopeGrabber, UnitSystem unitSystem, Action clearEnvelope)
        {
            return new TfmTcgCalibration(this, envelopeGrabber, unitSystem, clearEnvelope);
        }

        /// <summary>
        /// Tries to get the context corresponding to the index value.
        /// </summary>
        /// <param name="index">Index of the wanted context.</param>
        /// <returns>The context if it exists with index match. Null otherwise.</returns>
        public ITotalFocusingMethodContext TryGetContext(int index)
        {
            // The index is a position in the ID-sorted list, not a key. Out-of-range values,
            // including negatives, give null; with 5 contexts, index 5 or -1 returns null.
            if (index >= Contexts.Count || index < 0)
            {
                return null;
            }

            return Contexts[index];
        }

        /// <summary>
        /// Programs the group TCG.
        /// </summary>
        public void ProgramTcg()
        {
            // Maps are collected in collection enumeration order and sent together with the column
            // IDs cached by the last UpdateDataProducer.
            List<float[]> tcgGainMaps = new List<float[]>();
            foreach (TotalFocusingMethodContext context in _contexts.Values)
            {
                tcgGainMaps.Add(context.TcgGainMap);
            }

            _configParams.DataProgramming.Configuration.TotalFocusingMethod.SetTcgGainMap(_cachedColumnIDsForDataProgramming, tcgGainMaps);
        }

        /// <summary>
        /// Set the probe configuration type.
        /// </summary>
        /// <param name="probeProbeConfigurationType"></param>
        public void SetProbeConfigurationType(ProbeConfigurationType probeProbeConfigurationType)
        {
            _probeConfigurationType = probeProbeConfigurationType;
        }

        public void OnInspectionTypeChanged()
        {
            _boxGates.SetBindIndexToZone(BindGateToZoneInIndex);
        }

        public void OnMatrixCaptureTypeChanged()
        {
            // The capture type changes the capability boundary, so the aperture maximum is reset
            // first and then the value is set to it. The calculator then learns the new type and,
            // in VSA mode, the VSA inputs.
            var pulserAperture = GetMaxPulserAperture();
            _pulserAperture.Maximum = pulserAperture;
            _pulserAperture.Value = pulserAperture;
            CalculatorUpdater.UpdateMatrixCaptureType(_fullMatrixCaptureSettings.MatrixCaptureType);

            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.VirtualSourceAperture)
            {
                UpdateVsaCalculatorParameters();
            }

            if (UpdateAimOnChange)
            {
                RequestUpdateAim();
            }
        }

        internal void UpdateTfmMode(TfmMode tfmMode)
        {
            // The gain flag is set first because RestoreOrClearTcg reads it: entering phased mode
            // stores the current TCG in the backup and clears it, and leaving it swaps the backup
            // back in. _tfmMode is assigned afterwards, so the backup records the envelope state
            // of the old mode.
            bool isPhaseCoherenceEnabled = tfmMode == TfmMode.Phased;
            _groupGain.SetPhaseCoherenceEnable(isPhaseCoherenceEnabled);
            RestoreOrClearTcg();
            _tfmMode = tfmMode;
            UpdateAmplitudeFidelity();
        }

        private void RestoreTcgFromBackup(PhaseCoherenceConfigurationBackup backup)
        {
            _calibrationState.SetTimeCorrectedGainCalibrated(backup.IsTcgCalibrated);
            _uncalibratedArea.ApplySetup(backup.UncalibratedArea);
            ApplyTcgFromSetup(backup.SizingCurveSetups);
        }

        private void ApplyTcgFromSetup(IReadOnlyCollection<SizingCurveSetup> sizingCurveSetups)
        {
            // Curves are applied only when there is exactly one per context; null or a count
            // mismatch clears all TCG instead. Example: 4 contexts and 3 curves clear the TCG.
            if (sizingCurveSetups == null || sizingCurveSetups.Count != _contexts.Count)
            {
                ClearTcg();
                return;
            }

            var validator = new TfmTcgCurveValidator();
            // Zip pairs contexts and curves in enumeration order, and each ID is then looked up
            // again to reach the internal context type. One validator is shared by all curves.
            foreach (var value in _contexts.Values.Zip(sizingCurveSetups, (context, sizingCurveSetup) => (context.ID, sizingCurveSetup)))
            {
                if (_contexts.InternalTryGetValue(value.Item1, out var context))
                {
                    context.ApplySizingCurveSetup(value.Item2, validator);
                }
            }
        }

        private void ClearPhaseCoherenceBackup()
        {
            // The backup stands for the other envelope state, empty: no TCG flag, no curves and an
            // uncalibrated area freshly built for the current zone.
            _phaseCoherenceConfigurationBackup.IsEnvelopeEnabled = !IsEnvelopeEnabled;
            _phaseCoherenceConfigurationBackup.IsTcgCalibrated = false;
            _phaseCoherenceConfigurationBackup.UncalibratedArea = new UncalibratedArea(ComputationZone).ExtractSetup();
            _phaseCoherenceConfigurationBackup.SizingCurveSetups.Clear();
        }

        private void UpdatePhaseCoherenceBackup()
        {
            // Snapshots the live envelope state, calibration flag, uncalibrated area and one curve
            // per context into the backup.
            _phaseCoherenceConfigurationBackup.IsEnvelopeEnabled = IsEnvelopeEnabled;
            _phaseCoherenceConfigurationBackup.IsTcgCalibrated = _calibrationState.TimeCorrectedGainCalibrated.Value;
            _phaseCoherenceConfigurationBackup.UncalibratedArea = _uncalibratedArea.ExtractSetup();
            _phaseCoherenceConfigurationBackup.SwapSizingCurveSetups(_contexts.Values.Select(context => context.Tcg.ExtractSetup()));
        }

        private void RestoreAndSwapPhaseCoherenceBackup()
        {
            // The old backup is copied aside first because UpdatePhaseCoherenceBackup overwrites
            // it; without the copy, the current TCG would be restored onto itself.
            var tempBackup = new PhaseCoherenceConfigurationBackup();
            tempBackup.CopyFrom(_phaseCoherenceConfigurationBackup);
            UpdatePhaseCoherenceBackup();
            RestoreTcgFromBackup(tempBackup);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases anything. The group data area and pipeline
            // configuration are set to null, so DataArea and CurrentConfiguration then return
            // null, and event subscriptions are removed last.
            if (!disposing)
            {
                return;
            }

            _groupGain.Dispose();
            _pulserAperture.Dispose();
            _firstPulser.Dispose();
            _receiverAperture.Dispose();
            _firstReceiver.Dispose();
            _lastReceiver.Dispose();
            _lastPulser.Dispose();
            _fullMatrixCaptureSettingsValue.Dispose();
            _pulsers.Dispose();
            _receivers.Dispose();
            _rectificationType.Dispose();
            _referenceContextId.Dispose();
            _waveTypesInReception.Dispose();
            _waveTypesInTransmission.Dispose();
            _scattererAngle.Dispose();
            _numberOfPointsPerLongitudinalWavelength.Dispose();
            _numberOfPointsPerTransverseWavelength.Dispose();
            _velocities.Dispose();
            _amplitudeFidelity.Dispose();
            _sizing.Dispose();
            _groupDataArea?.Dispose();
            _isScattererDirectionalObservableValue.Dispose();
            _groupDataArea = null;
            _currentPipelineConfiguration = null;

            UnsubscribeToInputChanges();
        }

        /// <summary>
        /// Update the computation zone from the amplitude fidelity.
        /// </summary>
        internal void UpdateComputationZone()
        {
            // Runs only under AutoStep and after a fidelity input changed. The strategy is
            // switched to FixedStep just to write the computed step and then back to AutoStep, and
            // the flag is cleared so the next status query does not recompute the step.
            if (ComputationZoneInternal.UpdateStrategy != UpdateStrategy.AutoStep || !_shouldUpdateComputationZoneFromAmplitudeFidelity)
            {
                return;
            }

            var amplitudeFidelity = TFMAmplitudeFidelityCalculator.CalculateStep(new TFMAmplitudeFidelityParams(this));
            ComputationZoneInternal.UpdateStrategy = UpdateStrategy.FixedStep;
            ComputationZoneInternal.Step.Value = amplitudeFidelity;
            ComputationZoneInternal.UpdateStrategy = UpdateStrategy.AutoStep;
            _shouldUpdateComputationZoneFromAmplitudeFidelity = false;
        }

        /// <summary>
        /// Update the points that represent the TFM contexts in geometric plot at some index position.
        /// </summary>
        /// <param name="indexPosition">Approximate index position of the index slice to plot.</param>
        public void UpdateContextPositionsRasterAtIndex(double indexPosition)
        {
            // Builds a fresh raster grid of one scan row by IndexOffsetCount contexts, shifted by
            // indexPosition along the index axis. Unlike UpdateContexts, it raises no events and
            // ignores the up-to-date flag.
            const int scanAxisStepsCount = 1;
            uint indexCountAlongIndexAxis = (uint)ComputationZoneInternal.IndexOffsetCount.Value;
            uint contextId = 0u;
            TotalFocusingMethodContextCollection contextsRaster = new TotalFocusingMethodContextCollection(DeviceCapabilities);

            for (uint scanAxisIndex = 0; scanAxisIndex < scanAxisStepsCount; scanAxisIndex++)
            {
                double contextScanOffset = CalculateContextScanOffset(scanAxisIndex);
                for (uint indexAlongIndexAxis = 0; indexAlongIndexAxis < indexCountAlongIndexAxis; indexAlongIndexAxis++)
                {
                    double contextIndexOffset = CalculateContextIndexOffset(
                        indexPosition,
                        indexAlongIndexAxis,
                        (int)indexCountAlongIndexAxis);

                    var context = CreateContext(contextId, contextScanOffset, contextIndexOffset);
                    contextsRaster.Add(context.ID, context);
                    contextId++;
                }
            }

            _contextsRaster.Swap(contextsRaster);

            // Positions are rebuilt from the raster contexts after the swap.
            ContextPositionsRaster = _totalFocusingMethodConfigurationBuilder.CreateLegForEachContext(_contextsRaster);
        }

        /// <summary>
        /// create the tfm contexts if they are not up to date
        /// </summary>
        internal void UpdateContexts()
        {
            if (_areContextsUpToDate || _isApplyingSetup)
            {
                return;
            }

            // The data pipeline scope and the pipeline-configuration scope wrap the swap, so
            // listeners get Changing before it and Changed, with a rebuilt configuration, after
            // it. IDs start at 0: IndexOffsetCount 3 gives contexts 0, 1 and 2, with offsets from
            // CalculateContextIndexOffset and no extra shift.
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(false, false, "UpdateContexts"))
            {
                using (CreatePipelineConfigurationEventScope())
                {
                    const int scanAxisStepsCount = 1;
                    var indexCountAlongIndexAxis = (int)ComputationZoneInternal.IndexOffsetCount.Value;
                    uint contextId = 0u;
                    TotalFocusingMethodContextCollection contexts = new TotalFocusingMethodContextCollection(DeviceCapabilities);

                    for (uint scanAxisIndex = 0; scanAxisIndex < scanAxisStepsCount; scanAxisIndex++)
                    {
                        double contextScanOffset = CalculateContextScanOffset(scanAxisIndex);
                        for (uint indexAlongIndexAxis = 0; indexAlongIndexAxis < indexCountAlongIndexAxis; indexAlongIndexAxis++)
                        {
                            double contextIndexOffset = CalculateContextIndexOffset(0, indexAlongIndexAxis, indexCountAlongIndexAxis);

                            var context = CreateContext(contextId, contextScanOffset, contextIndexOffset);
                            contexts.Add(context.ID, context);
                            contextId++;
                        }
                    }

                    this._contexts.Swap(contexts);
                    // ContextQuantityChanged fires on every rebuild, even when the count stays the
                    // same.
                    this.ContextQuantityChanged?.Invoke(this, EventArgs.Empty);
                    _areContextsUpToDate = true;
                }
            }
        }

        public void UpdateCurrentColumnIndex()
        {
            CurrentColumnUpdater?.UpdateCurrentColumnIndex();
        }

        internal void UpdateDataArea()
        {
            // Only the LinearAtZero type receives the context count and index resolution; other
            // inspection types leave the global area as it is.
            var indexResolution = UnitUtils.Convert(ComputationZone.IndexOffsetStep.Value, ComputationZone.IndexOffsetStep.Unit, UnitType.Length);
            if (_globalDataArea.InspectionType == InspectionType.LinearAtZero)
            {
                _globalDataArea.SetLinearAtZeroMode(this._contexts.Count);
                _globalDataArea.SetIndexResolutionParameters(indexResolution, this._contexts.Count);
            }
        }

        /// <summary>
        /// Get the identifier of the context localized by the input position.
        /// </summary>
        /// <param name="scanOffset">Position on the scan offset axis.</param>
        /// <param name="indexOffset">Position on the index offset axis.</param>
        /// <returns>The context identifier.</returns>
        public int GetContextID(double scanOffset, double indexOffset)
        {
            int contextId = 0;
            uint indexOnScanAxis = 0;
            uint indexOnIndexAxis = 0;
            while (ComputationZoneInternal.ScanOffset.Value + indexOnScanAxis * ComputationZoneInternal.InternalScanOffsetStepValue < scanOffset)
            {
                indexOnScanAxis++;
                while (ComputationZoneInternal.InternalIndexOffsetMinimumValue + indexOnIndexAxis *
                       ComputationZoneInternal.InternalIndexOffsetStepValue < indexOffset)
                {
                    indexOnIndexAxis++;
                    contextId++;
                }
            }

            return contextId;
        }

        public void ForceRaisePipelineConfigurationChanged()
        {
            // Rebuilds the configuration and raises Changed directly, with no matching Changing
            // and without touching the scope counter.
            _currentPipelineConfiguration = _totalFocusingMethodConfigurationBuilder.CreatePipelineConfiguration();
            PipelineConfigurationChanged?.Invoke(_currentPipelineConfiguration, _getCurrentStoppingAcquisitionConfigId());
        }

        /// <summary>
        /// Programs TFM gain on all columns.
        /// </summary>
        public void ProgramGain()
        {
            _groupGain.ProgramTotalGain();
        }

        /// <summary>
        /// Aligns the first and list pulsers on the FMC pulsers.
        /// </summary>
        internal void SynchronizePulsers()
        {
            // Rebuilds the pulser list from the current first pulser and aperture, without events.
            UpdatePulsers(_firstPulser.Value, _pulserAperture.Value, false);
        }

        /// <summary>
        /// Aligns the first and list receivers on the FMC receivers.
        /// </summary>
        internal void SynchronizeReceivers()
        {
            // The first receiver may first be taken from the FMC receivers; the list is then
            // rebuilt without events.
            SynchronizeFirstReceiver();
            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value, false);
        }

        /// <summary>
        /// Reinitialize the TFM aperture change after sparse was applied or unapplied.
        /// </summary>
        internal void ReinitializeAperture()
        {
            // The FMC element lists are copied first so the aperture limits are recomputed against
            // them. Guards keep the reset values from rebuilding the lists, and the calculator
            // gets the final active elements at the end.
            ChangePulsers(_fullMatrixCaptureSettings.Pulsers);
            ChangeReceivers(_fullMatrixCaptureSettings.Receivers);

            ReinitializePulserAperture();
            ReinitializeReceiverAperture();
            UpdateActiveElements();
        }

        internal HashSet<uint> GetFiringIds()
        {
            // Outside VSA the firing IDs are the pulser element numbers; in VSA they are beam
            // numbers, e.g. BeamQuantity 3 gives {0, 1, 2}.
            if (_fullMatrixCaptureSettings.MatrixCaptureType != MatrixCaptureType.VirtualSourceAperture)
            {
                return new HashSet<uint>(Pulsers);
            }

            return Enumerable.Range(0, (int)_vsaFiringLaw.BeamQuantity).Select(id => (uint)id).ToHashSet();
        }

        /// <summary>
        /// Change the pulsers of the TFM group. 
        /// </summary>
        /// <param name="pulsers">List of new pulsers.</param>
        internal void ChangePulsers(IEnumerable<uint> pulsers)
        {
            // After the swap, OnPulsersChanged trims the list to the available pulsers and may
            // mirror receivers before the setup-changed notification is raised.
            _pulsers.Swap(pulsers);
            OnPulsersChanged();
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IBoundedValue<double> WedgeDelay
        {
            // The members from here to GetCompatibleRange have no TFM meaning and throw
            // NotSupportedException on access. InterpolationFactor is the exception and returns 1.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IBoundedValue<double> PulseWidth
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IBoundedValue<double> PulserFrequency
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IBoundedValue<double> RejectionLevel
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IBoundedValue<uint> AScanPointQuantity
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IObservableValue<bool> IsVideoFilterEnabled
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IChoiceValue<uint> AveragingFactor
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IChoiceValue<AscanExtraRangeType> AScanExtraRange
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IChoiceValue<TransceiverMode> TransceiverMode
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IChoiceValue<FilterInfo> Filter
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public bool InterpolationEnabled
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the interpolation factor, always 1.
        /// </summary>
        public uint InterpolationFactor
        {
            get { return 1u; }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IChoiceValue<PulseWidthType> PulseWidthType
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Not supported by this group.
        /// </summary>
        public IAngleCorrectedBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider
        {
            get { throw new NotSupportedException(); }
        }

        public Limits GetCompatibleStart(AscanExtraRangeType type)
        {
            throw new NotSupportedException();
        }

        public Limits GetCompatibleRange(AscanExtraRangeType type)
        {
            throw new NotSupportedException();
        }

        private ScopeWrapper CreatePipelineConfigurationEventScope()
        {
            // UpdateContexts uses this wrapper; nested scopes are handled by
            // _pipelineConfigScopeCounter inside the two notifiers.
            return new ScopeWrapper(NotifyPipelineConfigurationChanging, NotifyPipelineConfigurationChanged);
        }

        private void ChangeReceivers(IEnumerable<uint> receivers)
        {
            _receivers.Swap(receivers);
            OnReceiversChanged();
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        private void OnPulsersChanged()
        {
            UpdatePulsersFromFmc();

            // After trimming to the available pulsers, a conventional probe in pulse-echo without
            // sparse gets receivers equal to the pulsers. The swap acts directly on _receivers, so
            // OnReceiversChanged does not run and cannot mirror back.
            if (InspectionTechnique == TfmInspectionTechnique.PulseEcho &&
                _receivers.SequenceEqual(_pulsers) == false &&
                !_fullMatrixCaptureSettings.IsSparseApplied &&
                _probeConfigurationType == ProbeConfigurationType.Conventional)
            {
                _receivers.Swap(_pulsers);
            }

            UpdateActiveElements();
        }

        private void OnReceiversChanged()
        {
            UpdateReceiversFromFmc();

            // Counterpart of OnPulsersChanged: under the same conditions the pulsers are made
            // equal to the receivers, directly on the list.
            if (InspectionTechnique == TfmInspectionTechnique.PulseEcho &&
                _receivers.SequenceEqual(_pulsers) == false &&
                !_fullMatrixCaptureSettings.IsSparseApplied &&
                _probeConfigurationType == ProbeConfigurationType.Conventional)
            {
                _pulsers.Swap(_receivers);
            }

            UpdateActiveElements();
        }

        private void UpdatePulsersFromFmc()
        {
            var fmcPulsers = ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailablePulsers;

            // A list that lies fully inside the available set is left as it is. Otherwise the
            // overlap is kept, or all available pulsers are taken when there is no overlap.
            // Example: pulsers 60..67 with 0..63 available become 60..63.
            if (_pulsers.Except(fmcPulsers).Any())
            {
                var intersect = _pulsers.Intersect(fmcPulsers).ToList();
                if (intersect.Any())
                {
                    _pulsers.Swap(intersect);
                    return;
                }

                _pulsers.Swap(fmcPulsers);
            }
        }

        private void UpdateReceiversFromFmc()
        {
            var fmcReceivers = ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailableReceivers;

            // Same trimming rule as UpdatePulsersFromFmc, applied to the receivers.
            if (_receivers.Except(fmcReceivers).Any())
            {
                var intersect = _receivers.Intersect(fmcReceivers).ToList();
                if (intersect.Any())
                {
                    _receivers.Swap(intersect);
                    return;
                }

                _receivers.Swap(fmcReceivers);
            }
        }

        private void OnPulserApertureChanged(int newValue, int oldValue)
        {
            // The guard is off while the first-pulser maximum and the last pulser change, so if
            // adjusting them fires OnFirstPulserChanged, UpdatePulsers returns early. The single
            // rebuild below uses the new aperture.
            bool updated = _needToUpdatePulsers;
            _needToUpdatePulsers = false;
            _firstPulser.Maximum = GetMaxFirstPulser();
            _lastPulser.Value = GetLastPulserValue();
            _needToUpdatePulsers = updated;
            UpdatePulsers(_firstPulser.Value, newValue);
        }

        private void OnReceiverApertureChanged(int newValue, int oldValue)
        {
            // Same pattern as OnPulserApertureChanged for receivers; the rebuild uses the stored
            // first receiver and the new aperture.
            bool updated = _needToUpdateReceivers;
            _needToUpdateReceivers = false;
            _firstReceiver.Maximum = GetMaxFirstReceiver();
            _lastReceiver.Value = GetLastReceiverValue();
            _needToUpdateReceivers = updated;
            UpdateReceivers(_firstReceiverValue, newValue);
        }

        private int GetMaxFirstPulser()
        {
            // Highest start that keeps the whole aperture inside the available pulsers: last + 1 -
            // aperture. Example: available 0..63 and an aperture of 16 give 48, which selects
            // pulsers 48..63.
            return (int)((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailablePulsers.Last() + 1 - _pulserAperture.Value;
        }

        private void OnFirstPulserChanged(int newValue, int oldValue)
        {
            UpdatePulsers(newValue, _pulserAperture.Value);
        }

        private void UpdatePulsers(int first, int aperture, bool triggerEvent = true)
        {
            if (_needToUpdatePulsers == false)
            {
                return;
            }

            // Builds a contiguous run, e.g. first 4 and aperture 3 give 4, 5 and 6. The last
            // pulser is refreshed afterwards from first and aperture, not from the list that
            // ChangePulsers may have trimmed.
            var pulsers = Enumerable.Range(first, aperture).Select(i => (uint)i);
            ChangePulsers(pulsers);

            _lastPulser.Value = GetLastPulserValue();

            if (!triggerEvent)
            {
                return;
            }

            // With events on and receivers not editable or in pulse-echo, the receiver aperture
            // follows the pulser aperture under a guard, the first receiver mirrors the first
            // pulser, and the guard is forced on for one receiver rebuild.
            if (!DebugOptions.AreTFMReceiversEditable || InspectionTechnique == TfmInspectionTechnique.PulseEcho)
            {
                bool updated = _needToUpdateReceivers;

                _needToUpdateReceivers = false;
                _receiverAperture.SetValue(_pulserAperture.Value);
                _needToUpdateReceivers = updated;

                SetFirstReceiverToFirstPulserMirrored();

                updated = _needToUpdateReceivers;
                _needToUpdateReceivers = true;
                UpdateReceivers(_firstReceiverValue, _receiverAperture.Value);
                _needToUpdateReceivers = updated;
            }

            // PulsersChanged and an Aim request follow every pulser update that has events on;
            // receiver updates request the Aim only in Tandem.
            PulsersChanged?.Invoke(this, null);
            RequestUpdateAim();
        }

        private void SetFirstReceiverToFirstPulserMirrored()
        {
            // Offsets the first pulser by the lowest available receiver. Example: first pulser 4
            // with receivers starting at 64 gives first receiver 68. Only a notification is raised
            // here; the caller rebuilds the list.
            _firstReceiverValue = _firstPulser.Value + _firstReceiver.Minimum;
            _firstReceiver.NotifyValuePropertyChanged();
        }

        private void SynchronizeFirstReceiver()
        {
            // Adopts the FMC's first receiver only when it lies within the current bounds and
            // differs from the stored value. No list rebuild happens here.
            int firstElement = (int)_fullMatrixCaptureSettings.Receivers.First();
            if (firstElement > _firstReceiver.Maximum || firstElement < _firstReceiver.Minimum)
            {
                return;
            }

            if (firstElement == _firstReceiverValue)
            {
                return;
            }

            _firstReceiverValue = firstElement;
            _firstReceiver.NotifyValuePropertyChanged();
        }

        private void SetFirstReceiver(int newFirstReceiverValue)
        {
            // Setter used by the FirstReceiver bounded value: stores the value and rebuilds the
            // receivers with events, unless the receiver guard is off.
            _firstReceiverValue = newFirstReceiverValue;

            UpdateReceivers(_firstReceiverValue, _receiverAperture.Value);
        }

        private int GetFirstReceiver()
        {
            return _firstReceiverValue;
        }

        private int GetMinimumFirstReceiver()
        {
            return (int)((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailableReceivers.First();
        }

        private int GetMaxFirstReceiver()
        {
            // Same formula as GetMaxFirstPulser, over the available receivers.
            return (int)((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailableReceivers.Last() + 1 - _receiverAperture.Value;
        }

        private void UpdateReceivers(int first, int aperture, bool triggerEvent = true)
        {
            if (_needToUpdateReceivers == false)
            {
                return;
            }

            // Builds a contiguous run from first. ReceiversChanged fires on every update with
            // events on; an Aim update is requested only in Tandem.
            var receivers = Enumerable.Range(first, aperture).Select(i => (uint)i);
            ChangeReceivers(receivers);

            _lastReceiver.Value = GetLastReceiverValue();

            if (!triggerEvent)
            {
                return;
            }

            ReceiversChanged?.Invoke(this, null);
            if (InspectionTechnique == TfmInspectionTechnique.Tandem)
            {
                RequestUpdateAim();
            }
        }

        private void OnComputationZoneChanged()
        {
            // Contexts are only marked stale here, not rebuilt. The delay grid, points per
            // wavelength, fidelity (which clears TCG), per-context depth sampling and gates follow
            // the zone before ComputationZoneChanged is raised.
            _areContextsUpToDate = false;
            UpdateGridInformationForDelays();
            UpdateNumberOfPointsPerWavelength();
            OnTFMAmplitudeFidelityParamsChanged();
            UpdateContextsPointQuantity();
            _boxGates.AdjustGatesToZone();
            this.ComputationZoneChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateContextsPointQuantity()
        {
            // Both the programmed and the raster contexts receive the new depth count and step.
            var depthOffsetCount = ComputationZone.DepthOffsetCount.Value;
            var depthOffsetStep = ComputationZone.DepthOffsetStep.Value;
            foreach (TotalFocusingMethodContext context in _contexts.Values)
            {
                context.UpdateParameters(depthOffsetCount, depthOffsetStep);
            }

            foreach (TotalFocusingMethodContext context in _contextsRaster.Values)
            {
                context.UpdateParameters(depthOffsetCount, depthOffsetStep);
            }
        }

        private void NotifyPipelineConfigurationChanging()
        {
            // Post-increment: only the call that finds the counter at 0 raises Changing, with the
            // configuration that is about to be replaced.
            if (_pipelineConfigScopeCounter++ == 0)
            {
                PipelineConfigurationChanging?.Invoke(_currentPipelineConfiguration, _getCurrentStoppingAcquisitionConfigId());
            }
        }

        private void NotifyPipelineConfigurationChanged()
        {

            // Pre-decrement: only the call that brings the counter back to 0 rebuilds the
            // configuration and raises Changed; inner scopes close without events.
            if (--_pipelineConfigScopeCounter == 0)
            {
                _currentPipelineConfiguration = _totalFocusingMethodConfigurationBuilder.CreatePipelineConfiguration();
                PipelineConfigurationChanged?.Invoke(_currentPipelineConfiguration, _getCurrentStoppingAcquisitionConfigId());
            }
        }

        private double CalculateContextScanOffset(uint indexAlongScanAxis)
        {
            // Scan start plus row times scan step. With a single scan row, every context gets the
            // zone's scan start.
            return ComputationZoneInternal.ScanOffset.Value +
                   indexAlongScanAxis * ComputationZoneInternal.InternalScanOffsetStepValue;
        }

        private double CalculateContextIndexOffset(double indexOffset, uint indexAlongIndexAxis, int indexCountAlongIndexAxis)
        {
            double contextIndexOffset = 0;
            // At rotation 0 offsets run upward from the minimum; at 180 the order is reversed and
            // negated. Example: minimum 0, step 1, 3 contexts give 0, 1, 2 at 0 degrees and -2,
            // -1, 0 at 180. Any other rotation leaves 0 before the shifts.
            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ComputationZoneInternal.Rotation, 0))
            {
                contextIndexOffset = ComputationZoneInternal.InternalIndexOffsetMinimumValue +
                                     indexAlongIndexAxis *
                                     ComputationZoneInternal.InternalIndexOffsetStepValue;
            }

            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ComputationZoneInternal.Rotation, 180))
            {
                contextIndexOffset = -(ComputationZoneInternal.InternalIndexOffsetMinimumValue +
                                       (indexCountAlongIndexAxis - 1 - indexAlongIndexAxis) *
                                       ComputationZoneInternal.InternalIndexOffsetStepValue);
            }

            // The requested shift and the zone's index translation are then added.
            contextIndexOffset += indexOffset;
            contextIndexOffset += ComputationZoneInternal.TranslationAlongIndexAxis;
            return contextIndexOffset;
        }

        private void SwapContexts(IEnumerable<ITotalFocusingMethodContext> contexts)
        {
            // Rebuilds contexts with the given IDs and offsets on this group's zone, copying each
            // source setup with one shared validator, and swaps them in without changing
            // _areContextsUpToDate.
            TotalFocusingMethodContextCollection newContexts = new TotalFocusingMethodContextCollection(DeviceCapabilities);
            TfmTcgCurveValidator validator = new TfmTcgCurveValidator();
            foreach (var context in contexts)
            {
                TotalFocusingMethodContext newContext = CreateContext(context.ID, context.ScanOffset.Value, context.IndexOffset.Value);

                var setup = context.ExtractSetup();
                newContext.ApplySetup(setup, validator);
                newContexts.Add(newContext.ID, newContext);
            }

            _contexts.Swap(newContexts);
        }

        private TotalFocusingMethodContext CreateContext(uint contextId, double contextScanOffset, double contextIndexOffset)
        {
            // Each context gets its own depth interval from the zone's current depth values and
            // limits, plus the zone's depth count and step.
            var contextDepthOffset = new ClosedInterval<double>(
                ComputationZoneInternal.DepthOffsetMinimum.Value,
                ComputationZoneInternal.DepthOffsetMaximum.Value,
                ComputationZoneInternal.DepthOffsetMinimum.Minimum,
                ComputationZoneInternal.DepthOffsetMaximum.Maximum,
                this._notificationLock);

            return new TotalFocusingMethodContext(ID, contextId, contextScanOffset, contextIndexOffset,
                contextDepthOffset, this._notificationLock, ComputationZone.DepthOffsetCount.Value,
                ComputationZone.DepthOffsetStep.Value);
        }

        private void SetFullMatrixCaptureSettings(IFullMatrixCaptureSettings fullMatrixCaptureSettings)
        {
            // Handlers move from the old settings to the new ones, so setup-changed notifications
            // come only from the settings in use.
            UnsubscribeFromFullMatrixCaptureSettings();

            _fullMatrixCaptureSettings = fullMatrixCaptureSettings;

            SubscribeToFullMatrixCaptureSettings();
        }

        private void CreateAim()
        {
            // Needs the Aim grid from the calculator parameters, so it can run only after
            // CalculatorUpdater exists.
            _aim = new TotalFocusingMethodAim(CalculatorParameters.GridInfoForAim, _specimen);
        }

        private ITFMCalculatorParametersBackupFactory CreateCalculatorParametersBackupFactory(bool disableCalculatorServices)
        {
            ITFMCalculatorParametersBackupFactory factory;
            if (!disableCalculatorServices)
            {
                factory = new TFMCalculatorParametersBackupFactory(this);
                return factory;
            }

            factory = new NullCalculatorParametersBackupFactory();
            return factory;
        }

        private void ApplyVelocitySetups(List<SoundVelocitySetup> velocitySetups)
        {
            // Iterates the existing velocities, so setup entries for absent wave types are ignored
            // and a missing setup entry leaves its velocity unchanged.
            foreach (var velocity in _velocities)
            {
                var waveType = velocity.Key.Convert();
                var velocitySetup = velocitySetups.FirstOrDefault(v => v.WaveType == waveType);
                if (velocitySetup == null)
                {
                    continue;
                }

                velocity.Value.TotalVelocity.Value = velocitySetup.TotalVelocity;
            }
        }

        private void UpdateWaveTypes(bool isInitializing)
        {
            List<WaveType> waveTypesInReception = new List<WaveType>();
            List<WaveType> waveTypesInTransmission = new List<WaveType>();

            // Pulse-echo gets one Longitudinal entry per list. Tandem gets two transmission
            // entries and one reception entry, all Shear when a shear velocity exists and all
            // Longitudinal otherwise.
            if (InspectionTechnique == TfmInspectionTechnique.PulseEcho)
            {
                waveTypesInTransmission.Add(WaveType.Longitudinal);
                waveTypesInReception.Add(WaveType.Longitudinal);
            }
            else if (InspectionTechnique == TfmInspectionTechnique.Tandem && _velocities.ContainsKey(WaveType.Shear))
            {
                waveTypesInTransmission.Add(WaveType.Shear);
                waveTypesInTransmission.Add(WaveType.Shear);
                waveTypesInReception.Add(WaveType.Shear);
            }
            else
            {
                waveTypesInTransmission.Add(WaveType.Longitudinal);
                waveTypesInTransmission.Add(WaveType.Longitudinal);
                waveTypesInReception.Add(WaveType.Longitudinal);
            }

            // While initialising, the lists are swapped directly, skipping the calculator,
            // fidelity, zone and Aim work that SetWaveTypes does.
            if (isInitializing)
            {
                _waveTypesInTransmission.Swap(waveTypesInTransmission);
                _waveTypesInReception.Swap(waveTypesInReception);
            }
            else
            {
                SetWaveTypes(waveTypesInTransmission, waveTypesInReception);
            }
        }

        private IComputationZoneStatus GetComputationZoneStatus()
        {
            // Callback the zone uses for its status: it applies a pending fidelity step,
            // recomputes coefficients if inputs changed, and reads the status of PairCoefficients,
            // which an earlier computation must have set when nothing changed.
            UpdateComputationZone();
            TryCalculateDelays(false, false);
            return PairCoefficients.Status;
        }

        private void KeepZoneMoveProbe(ProbePositioningChangeEventArgs probePositioningChangeEventArgs)
        {
            GetTransformation(
                probePositioningChangeEventArgs.ProbePositioning,
                out double translationAlongScanAxis,
                out double translationAlongIndexAxis,
                out double rotation);

            // Gate setup is captured before the move so FlipBoxGatesIfNeeded can compare against
            // it. The zone moves along scan with zero index translation and the new rotation, its
            // scan offset is set, the Aim moves with the full transform, and the change is raised
            // once at the end.
            var boxGateSetup = _boxGates.ExtractSetup();

            ComputationZoneInternal.Move(translationAlongScanAxis, 0, rotation, false);

            _boxGates.FlipBoxGatesIfNeeded(boxGateSetup, BindGateToZoneInIndex, probePositioningChangeEventArgs);

            ComputationZone.ScanOffset.Value = translationAlongScanAxis;
            MoveAim(translationAlongScanAxis, translationAlongIndexAxis, rotation);

            ComputationZoneInternal.RaiseComputationZoneChanged();
        }

        private void MoveAim(
            double translationAlongScanAxis,
            double translationAlongIndexAxis,
            double rotation)
        {
            _aim?.UpdateAmplitudesAndPositions(
                _aim.Amplitudes,
                translationAlongScanAxis,
                translationAlongIndexAxis,
                rotation);
        }

        internal static void GetTransformation(
            IProbePositioning probePositioning,
            out double translationAlongScanAxis,
            out double translationAlongIndexAxis,
            out double rotation)
        {
            // Only skews of 90 or 270 degrees, sign ignored and within 0.001, are accepted: 90
            // gives rotation 0 and 270 gives 180, so -90 counts as 90. Translations are the
            // probe's scan and index offsets; any other skew throws NotSupportedException.
            double skew = Math.Abs(probePositioning.Skew.Value);

            if (Math.Abs(skew - 90) < 0.001)
            {
                translationAlongScanAxis = probePositioning.ScanOffset.Value;
                translationAlongIndexAxis = probePositioning.IndexOffset.Value;
                rotation = 0;
                return;
            }

            if (Math.Abs(skew - 270) < 0.001)
            {
                translationAlongScanAxis = probePositioning.ScanOffset.Value;
                translationAlongIndexAxis = probePositioning.IndexOffset.Value;
                rotation = 180;
                return;
            }

            throw new NotSupportedException($"{nameof(TotalFocusingMethodContextGroup)} : Skew should always be 90 or 270.");
        }

        private void ProgramContext(
            uint firstColumnId,
            uint contextId,
            IEnumerator<uint> enumeratorContextIdForCoeff,
            HashSet<uint> firingIds,
            HashSet<uint> receivers,
            List<uint> columnIDs)
        {
            // The column ID is firstColumnId plus the context ID. The shared enumerator advances
            // one step per call, so calls must follow the ascending context order of
            // UpdateDataProducer to pair each column with its rotation-ordered coefficients.
            var columnId = firstColumnId + contextId;
            enumeratorContextIdForCoeff.MoveNext();

            // Transmission coefficients are taken per pulser normally and per beam in VSA mode;
            // the chosen function goes to the converter together with the reception function.
            Func<HashSet<uint>, uint, List<Tuple<bool, double[]>>> getTransmissionCoefficients = GetTransmissionCoefficients;
            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.VirtualSourceAperture)
            {
                getTransmissionCoefficients = GetVsaCoefficients;
            }

            var column = HsgBridgeConverter.ConvertToBridgeTfmColumn(
                ComputationZone,
                TfmMode,
                IsEnvelopeEnabled,
                this.GetReceptionCoefficients,
                getTransmissionCoefficients,
                firingIds,
                receivers,
                enumeratorContextIdForCoeff.Current);

            _configParams.DataProgramming.Configuration.TotalFocusingMethod.AddTotalFocusingMethodColumn(columnId, column);
            columnIDs.Add(columnId);
        }

        private List<Tuple<bool, double[]>> GetReceptionCoefficients(HashSet<uint> tfmReceivers, uint columnIdForCoeff)
        {
            List<Tuple<bool, double[]>> receiverCoefficientsForProg = new List<Tuple<bool, double[]>>();

            // Entries are padded so each sits at its element number. Example: FMC receivers 4..7
            // and TFM receivers {5, 6} give four empty entries, then 4 empty, 5 and 6 with
            // coefficients flagged true, and 7 empty, eight entries in all.
            uint firstElement = Math.Min(tfmReceivers.First(), _fullMatrixCaptureSettings.Receivers.First());
            for (int i = 0; i < firstElement; i++)
            {
                AddEmptyArray(receiverCoefficientsForProg);
            }

            foreach (var receiver in _fullMatrixCaptureSettings.Receivers)
            {
                if (tfmReceivers.Contains(receiver))
                {
                    AddArrayOfReceptionCoefficients(receiver, columnIdForCoeff, receiverCoefficientsForProg);
                }
                else
                {
                    AddEmptyArray(receiverCoefficientsForProg);
                }
            }

            return receiverCoefficientsForProg;
        }

        private List<Tuple<bool, double[]>> GetTransmissionCoefficients(HashSet<uint> tfmPulsers, uint columnIdForCoeff)
        {
            List<Tuple<bool, double[]>> transmissionCoefficientsForProg = new List<Tuple<bool, double[]>>();
            // Same padding over the pulsers without sparse. A pulser in the TFM set is flagged
            // active only if it is also in the FMC Pulsers list, so other elements still carry
            // coefficients but are flagged inactive.
            var pulsersWithoutSparse = _fullMatrixCaptureSettings.PulsersWithoutSparse;

            uint firstElement = Math.Min(tfmPulsers.First(), pulsersWithoutSparse.First());

            for (int i = 0; i < firstElement; i++)
            {
                AddEmptyArray(transmissionCoefficientsForProg);
            }

            foreach (var pulser in pulsersWithoutSparse)
            {
                if (tfmPulsers.Contains(pulser))
                {
                    AddArrayOfTransmissionCoefficients(pulser, columnIdForCoeff, transmissionCoefficientsForProg, _fullMatrixCaptureSettings.Pulsers.Contains(pulser));
                }
                else
                {
                    AddEmptyArray(transmissionCoefficientsForProg);
                }
            }

            return transmissionCoefficientsForProg;
        }

        internal List<Tuple<bool, double[]>> GetVsaCoefficients(HashSet<uint> firingIds, uint columnIdForCoeff)
        {
            List<Tuple<bool, double[]>> vsaCoefficientsForProg = new List<Tuple<bool, double[]>>();
            // One entry per firing ID in set order, each flagged active, with no padding, because
            // beam IDs are not element positions.
            foreach (var id in firingIds)
            {
                AddArrayOfTransmissionCoefficients(id, columnIdForCoeff, vsaCoefficientsForProg, true);
            }

            return vsaCoefficientsForProg;
        }

        private void UpdateVsaCalculatorParameters()
        {
            // Uses the velocity of the last transmission leg, e.g. Shear in Tandem when a shear
            // velocity exists.
            double totalVelocity = _velocities[WaveTypesInTransmission.Last()].TotalVelocity.Value;

            CalculatorUpdater.UpdateVirtualSourceApertureSetup(_vsaFiringLaw, Pulsers, totalVelocity);
        }

        private void UpdateVsaCalculatorParametersAndUpdateAim()
        {
            UpdateVsaCalculatorParameters();

            if (UpdateAimOnChange)
            {
                RequestUpdateAim();
            }
        }

        private void AddArrayOfReceptionCoefficients(uint receiver, uint columnIdForCoeff, List<Tuple<bool, double[]>> receiverCoefficientsForProg)
        {
            var arrCoeffsF = PairCoefficients.GetReceptionCoefficients(receiver, columnIdForCoeff);
            receiverCoefficientsForProg.Add(new Tuple<bool, double[]>(true, arrCoeffsF));
        }

        private static void AddEmptyArray(List<Tuple<bool, double[]>> coefficientsForProg)
        {
            // Placeholder entry: a false flag and an empty array.
            coefficientsForProg.Add(new Tuple<bool, double[]>(false, Array.Empty<double>()));
        }

        private void AddArrayOfTransmissionCoefficients(uint firingId, uint columnIdForCoeff, List<Tuple<bool, double[]>> transmissionCoefficients, bool isPulserCoefficientsActive)
        {
            var arrCoeffsF = PairCoefficients.GetTransmissionCoefficients(firingId, columnIdForCoeff);
            transmissionCoefficients.Add(new Tuple<bool, double[]>(isPulserCoefficientsActive, arrCoeffsF));
        }

        private static List<List<double>> ConvertLawsToVsaDelays(List<VsaLawSetup> vsaLawsSetup)
        {
            var vsaDelays = new List<List<double>>();
            foreach (var lawSetup in vsaLawsSetup)
            {
                // Keeps only each element's delay, in list order; element index and state are
                // dropped.
                var lawQuantity = lawSetup.ElementsOutputSetup.ConvertAll(e => e.Delay);
                vsaDelays.Add(lawQuantity);
            }

            return vsaDelays;
        }

        private static List<VsaLawSetup> ConvertVsaDelaysToLaws(List<List<double>> vsaDelays)
        {
            var vsaLaws = new List<VsaLawSetup>();
            foreach (var delays in vsaDelays)
            {
                var lawSetup = new List<ElementOutputSetup>();
                // Element indices are rebuilt from position and every state is set to true.
                // Example: [[0.1, 0.2]] becomes one law with elements (0, 0.1, true) and (1, 0.2,
                // true).
                uint index = 0;
                foreach (var delay in delays)
                {
                    var elementOutputSetup = new ElementOutputSetup
                    {
                        Index = index,
                        Delay = delay,
                        State = true,
                    };
                    lawSetup.Add(elementOutputSetup);
                    index++;
                }

                vsaLaws.Add(new VsaLawSetup { ElementsOutputSetup = lawSetup });
            }

            return vsaLaws;
        }

        private static IOrderedEnumerable<uint> OrderContextIDsFromRotation(ITotalFocusingMethodContextCollection contextCollection, double rotation)
        {
            // Rotation 0 gives ascending IDs and 180 gives descending IDs; any other angle throws
            // NotSupportedException.
            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(rotation, 0))
            {
                return contextCollection.Keys.OrderBy(k => k);
            }

            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(rotation, 180))
            {
                return contextCollection.Keys.OrderByDescending(k => k);
            }

            throw new NotSupportedException("The rotation of the TFM computation zone can only be equal to 0 or 180 degrees.");
        }

        private void SubscribeToInputChanges()
        {
            // Each subscribed change only raises the global setup-changed notification.
            // UnsubscribeToInputChanges removes the same handlers.
            GroupGain.AcquisitionGain.PropertyChanged += RaiseSetupChangedEvent;
            IndexOffset.PropertyChanged += RaiseSetupChangedEvent;
            _referenceContextId.PropertyChanged += RaiseSetupChangedEvent;
            _rectificationType.PropertyChanged += RaiseSetupChangedEvent;
            _waveTypesInTransmission.CollectionChanged += RaiseSetupCollectionChangedEvent;
            _waveTypesInReception.CollectionChanged += RaiseSetupCollectionChangedEvent;
            _referenceAmplitude.PropertyChanged += RaiseSetupChangedEvent;

            SubscribeToFullMatrixCaptureSettings();
        }

        private void SubscribeToFullMatrixCaptureSettings()
        {
            _fullMatrixCaptureSettings.Pulsers.CollectionChanged += RaiseSetupCollectionChangedEvent;
            _fullMatrixCaptureSettings.Receivers.CollectionChanged += RaiseSetupCollectionChangedEvent;
            _fullMatrixCaptureSettings.AnalogGain.PropertyChanged += RaiseSetupChangedEvent;
            _fullMatrixCaptureSettings.PulseWidth.PropertyChanged += RaiseSetupChangedEvent;
            _fullMatrixCaptureSettings.PulserFrequency.PropertyChanged += RaiseSetupChangedEvent;
        }

        private void UnsubscribeToInputChanges()
        {
            GroupGain.AcquisitionGain.PropertyChanged -= RaiseSetupChangedEvent;
            IndexOffset.PropertyChanged -= RaiseSetupChangedEvent;
            _referenceContextId.PropertyChanged -= RaiseSetupChangedEvent;
            _rectificationType.PropertyChanged -= RaiseSetupChangedEvent;
            _referenceAmplitude.PropertyChanged -= RaiseSetupChangedEvent;
            _waveTypesInTransmission.CollectionChanged -= RaiseSetupCollectionChangedEvent;
            _waveTypesInReception.CollectionChanged -= RaiseSetupCollectionChangedEvent;

            UnsubscribeFromFullMatrixCaptureSettings();
        }

        private void UnsubscribeFromFullMatrixCaptureSettings()
        {
            _fullMatrixCaptureSettings.Pulsers.CollectionChanged -= RaiseSetupCollectionChangedEvent;
            _fullMatrixCaptureSettings.Receivers.CollectionChanged -= RaiseSetupCollectionChangedEvent;
            _fullMatrixCaptureSettings.AnalogGain.PropertyChanged -= RaiseSetupChangedEvent;
            _fullMatrixCaptureSettings.PulseWidth.PropertyChanged -= RaiseSetupChangedEvent;
            _fullMatrixCaptureSettings.PulserFrequency.PropertyChanged -= RaiseSetupChangedEvent;
        }

        private void RaiseSetupChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        private void RaiseSetupCollectionChangedEvent(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        private void SetScattererAngle(double value)
        {
            _scattererAngleValue = value;
            // The value is always stored; an Aim update is requested only when UpdateAimOnChange
            // is set and the scatterer is directional.
            if (UpdateAimOnChange && IsScattererDirectional.Value)
            {
                RequestUpdateAim();
            }
        }

        private void SetScattererDirectional(bool value)
        {
            _isScattererDirectionalValue = value;
            if (UpdateAimOnChange)
            {
                RequestUpdateAim();
            }
        }

        private void OnTFMAmplitudeFidelityParamsChanged()
        {
            // Called after velocity, frequency, wave type, material or zone changes. It flags a
            // step recompute under AutoStep, recomputes fidelity, and clears calibration, curves,
            // the uncalibrated area and the phase-coherence backup.
            if (ComputationZoneInternal.UpdateStrategy == UpdateStrategy.AutoStep)
            {
                _shouldUpdateComputationZoneFromAmplitudeFidelity = true;
            }

            UpdateAmplitudeFidelity();
            ClearTcg();
            ClearPhaseCoherenceBackup();
        }

        private void ClearTcg()
        {
            // Clears the calibration flag, every context's editable curve and the uncalibrated
            // area.
            _calibrationState.ClearTimeCorrectedGainCalibration();
            foreach (TotalFocusingMethodContext context in _contexts.Values)
            {
                context.EditableTcgCurve.Clear();
            }

            _uncalibratedArea.Clear();
        }

        private void UpdateAmplitudeFidelity()
        {
            _amplitudeFidelity.IsReadOnly = false;
            _amplitudeFidelity.SetValue(TFMAmplitudeFidelityCalculator.CalculateAmplitudeFidelity(new TFMAmplitudeFidelityParams(this)));
            _amplitudeFidelity.IsReadOnly = true;
        }

        private ITFMCalculatorParametersBackup CreateCalculatorParametersBackup()
        {
            return _calculatorParametersBackupFactory.CreateBackup();
        }

        private bool VerifyIfCoefficientsUpToDate()
        {
            if (_calculatorParametersBackup == null)
            {
                return false;
            }

            ITFMCalculatorParametersBackup tempBackup = CreateCalculatorParametersBackup();

            return _calculatorParametersBackup.Equals(tempBackup);
        }

        private int GetLastReceiverValue()
        {
            // First + aperture - 1, e.g. first receiver 64 with an aperture of 16 gives 79.
            return _firstReceiverValue + _receiverAperture.Value - 1;
        }

        private int GetLastPulserValue()
        {
            return _firstPulser.Value + _pulserAperture.Value - 1;
        }

        private int GetMaxPulserAperture()
        {
            return Math.Min(GetCapabilitiesPulserUpperBoundary(), ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailablePulsers.Count);
        }

        private int GetMaxReceiverAperture()
        {
            return Math.Min(GetCapabilitiesReceiverUpperBoundary(), ((Fmc.FullMatrixCaptureSettings)_fullMatrixCaptureSettings).AvailableReceivers.Count);
        }

        private void ReinitializePulserAperture()
        {
            // The guard is off while the maximum, the aperture, the first-pulser maximum and the
            // first pulser (set to 0) are reset. ReinitializeAperture has already replaced the
            // list through ChangePulsers.
            var pulsersCopy = _needToUpdatePulsers;
            _needToUpdatePulsers = false;
            _pulserAperture.Maximum = GetMaxPulserAperture();
            _pulserAperture.Value = GetMaxPulserAperture();
            _firstPulser.Maximum = GetMaxFirstPulser();
            _firstPulser.Value = 0;
            _needToUpdatePulsers = pulsersCopy;
        }

        private void ReinitializeReceiverAperture()
        {
            var receiversCopy = _needToUpdateReceivers;
            _needToUpdateReceivers = false;
            _firstPulser.SetValue(0);
            _receiverAperture.Maximum = GetMaxReceiverAperture();
            _receiverAperture.SetValue(GetMaxReceiverAperture());
            _needToUpdateReceivers = receiversCopy;
        }

        private int GetCapabilitiesPulserUpperBoundary()
        {
            var techCapabilities = DeviceCapabilities.FullMatrixCaptureCapabilities;
            // Matrix capture uses the TFM pulser limits; every other capture type uses the VSA
            // pulser limits.
            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.Matrix)
            {
                return (int)techCapabilities.TotalFocusingMethodCapabilities.PulserQuantityInterval.UpperBoundary;
            }

            return (int)techCapabilities.PulserQuantityIntervalVsa.UpperBoundary;
        }

        private int GetCapabilitiesReceiverUpperBoundary()
        {
            var techCapabilities = DeviceCapabilities.FullMatrixCaptureCapabilities;
            // Same choice as for pulsers: Matrix uses the TFM receiver limits, any other type the
            // VSA receiver limits.
            if (_fullMatrixCaptureSettings.MatrixCaptureType == MatrixCaptureType.Matrix)
            {
                return (int)techCapabilities.TotalFocusingMethodCapabilities.ReceiverQuantityInterval.UpperBoundary;
            }

            return (int)techCapabilities.ReceiverQuantityIntervalVsa.UpperBoundary;
        }

        private void RestoreOrClearTcg()
        {
            // The gain flag decides the direction: on, the current TCG goes into the backup and is
            // cleared; off, the backup and current TCG are swapped.
            if (_groupGain.IsPhaseCoherenceEnabled)
            {
                UpdatePhaseCoherenceBackup();
                ClearTcg();
            }
            else
            {
                RestoreAndSwapPhaseCoherenceBackup();
            }
        }

        private static bool IsPhaseCoherenceMode(FmcMode fmcMode)
        {
            return fmcMode == FmcMode.Triac || fmcMode == FmcMode.Smac || fmcMode == FmcMode.Cac;
        }
    }
}
