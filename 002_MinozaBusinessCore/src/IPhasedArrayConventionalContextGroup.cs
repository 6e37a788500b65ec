using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dac;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Setup;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Calibration.WedgeProfiler;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing.Dac;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.Validation;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology.Calibration;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Phased-Array Conventional context group documentation.
    ///
    /// This context group is used for both sectorial (S-Scan) and electronic (E-Scan) phased-array modalities. Its
    /// major prupose is to provide amplitude and time-of-flight (TOF) measurement services using Pulse-Echo (PE)
    /// and/or Pitch-Catch (PC) inspection techniques. A-Scan and B-Scan data can be obtained for this context group.
    ///
    /// This context group can be inspected using 4 different wave modes:
    ///   o longitudinal,
    ///   o or shear,
    ///   o or L-creeping,
    ///   o or T-creeping.
    ///
    /// *** Context group delay characteristics fundamentals: ***
    ///
    /// Regardless of the inspection mode, the context group can be sampled by three distinct clocks that operate
    /// simultaneously:
    ///   o a probe clock,
    ///   o an instrument clock,
    ///   o and the physical world clock.
    ///
    /// The probe clock provides an image of how the ultrasonic wave propagates in the couplant and specimen. Receiver
    /// channels within the probe are associated with a clock divider (a.k.a decimation factor) which ticks at some
    /// frequency the remaining of the instrument. At the output of this module, the context group data samples are
    /// tagged with a time position expressed with respect to the reception of the main-bang signal of each beam.
    ///
    /// The instrument clock defines the inspection axis frequency, from sending of main-bang, pulse emission,
    /// measurements of transit time, amplitude detection, scan modes (e.g S-scan, E-scan), data correction to digitized
    /// values, until result display. It also seeks for pace source synchronisation. This is the paramount frequency
    /// when setting up an inspection.
    ///
    /// The physical world clock defines the scan axis frequency, i.e. the motion acceleration of the scan carriage
    /// hosting the ultrasound transducer (composed of a phased-array probe coupled to a wedge and installed on a
    /// specimen). On the hardware thread however, the physical world clock is associated with a time divider (e.g
    /// SLOWDOWN factor) which ticks at some frequency the remaining of the instrument. At the output of this module,
    /// the beams have a position expressed in millimeters.
    ///
    /// A context group cannot operate without the definition of a couplant/specimen velocity property. This property can
    /// be manually defined or measured by means of a velocity calibration computation.
    ///
    /// Also another important property is the delay characteristic between some position along the scan axis on the
    /// specimen and the associated ultrasonic beam. This property can be manually defined or measured by means of a
    /// wedge delay calibration computation.
    ///
    /// *** Context group velocity and delay characteristics: ***
    ///
    /// All contexts must respect a number of constraints:
    ///   o The inspection pulser of each context has the same waveform parameters (e.g peak voltage, central frequency,
    ///     pulse width, windowing, wave type).
    ///   o The probe clock period must be a (positive) integral multiple of the instrument clock period to recover
    ///     $\Delta t_i = t_i^{(n+1)} - t_i^{(n)} = \Delta t_{clk}$ which is the inspection axis sampling interval.
    ///     Also it must be noted that:
    ///         f_{clk, probe} = f_{clk, instrument} * extendingFactor,
    ///     with extendingFactor > 0 integral.
    ///     If slowDownFactor ==  1 then signals transduced or transmitted by the ultrasound probe are
    ///     sampled at a regular inspection time instants $\{ t_i : i \in \mathbb{N} \}$. If it is not the case,
    ///     the probe signal will constitute a non uniformly sampled sequence:
    ///          $\Delta t_i = t_i^{n+1} - t_i^{n} = \Delta t_{clk}% * slowDownFactor$.
    ///   o The instrument clock frequency is in the range of 100 MHz.
    ///   o Each context has a dynamic configuration set exclusively on its related transmitter.
    ///   o Probe clock period must be an integral multiple of the instrument clock period to recover the acquisition
    ///     time intervals.
    ///   o We choose to force the group velocity (m.s-1) and the time axis resolution (ns) which at the end defines
    ///     the group resolution along scanning axis (i.e scan axis sampling frequency).
    ///   o The velocity calibration calculates the specimen velocity from reference specimen thickness and associated
    ///     transit time (one way) to reference reflector. This calibration is activated only in PE mode.
    ///   o By definition, direct inspection mode available is mono-transmitter + each receiver channel. If backwall echo
    ///     is detected through PC inspection mode, then we inhibit the pitch catch and switch automatically to the PE
    ///     mode. When switching back from PE to PC, if backwall echo detected through PC, then we automatically switch
    ///     back to PC mode. In other words, the mechanism that auto-inhibits PC mode only works when we are in the PC
    ///     mode. If we are in the PE mode, the systems does not check the geometry (i.e Z value) of the backwall signal
    ///     in PC mode.
    ///   o Depending on the inspection mode, the propagation velocity associated with the incident wave (i.e incidence
    ///     velocity) will be wedge-material velocity (PC mode) or will match the couplant velocity (PE mode). In both
    ///     modes, the wave propagation away from the wedge - interface into the specimen is associated with the specimen
    ///     velocity value (refraction velocity).
    ///   o All calibrations of the context groups (i.e velocity, wedge delay, dac) will always be available. Velocity
    ///     calibration intrinsic depends on the minimal PE time over all contexts. The wedge delay calibration requires
    ///     the velocity to be calibrated and depends on both minimal PE time and velocity over all contexts. Not all
    ///     contexts can trigger a PE signal, thus the two other calibrations may not be available either.
    ///   o Velocity calibration will use the reference context group's minimal PE time as input quantity to determine
    ///     velocity. Calibrating reference on one context give the calibrated velocity to all subsequent contexts i.e
    ///     the specimen velocity is context independent.
    ///   o Wedge calibration will use the reference context group's minimal PE time as input quantity to determine the
    ///     wedge delay. On the contrary of the velocity calibration, performing wedge delay calibration will give
    ///     context dependent outputs, i.e the wedge delays are context specific.
    ///   o When performing Velocity and WedgeDelay calibrations, the reference context for both calibrations is context 0.
    ///
    ///
    ///  We always assume that the wedge velocity is a constant.
    /// </summary>
    public interface IPhasedArrayConventionalContextGroup : IContextGroup, IUltrasoundSettings, IFormationPositionsProvider, IDgsUpdater
    {
        /// <summary>
        /// Raised when the law or formation configuration of the group changes.
        /// </summary>
        event EventHandler LawFormationConfigurationChanged;

        /// <summary>
        /// Raised when gates are added to or removed from the group.
        /// </summary>
        event EventHandler GateCollectionChanged;

        /// <summary>
        /// Passes the new inspection technique to handlers.
        /// </summary>
        event Action<InspectionTechnique> InspectionTechniqueChanged;

        /// <summary>
        /// Passes the group whose transceiver mode changed, so one handler can serve several
        /// groups.
        /// </summary>
        event Action<IPhasedArrayConventionalContextGroup> TransceiverModeChanged;

        event GatesEnabledChangedHandler GatesEnabledChanged;

        /// <summary>
        /// Raised when ApplySscanDgsCorrection changes; handlers read the new value from the
        /// property.
        /// </summary>
        event Action ApplySscanDgsCorrectionChanged;

        /// <summary>
        /// Gets the A-scan window of this context group.
        /// </summary>
        IAScanWindow AScanWindow { get; }

        /// <summary>
        /// Gets the A-scan synchro choice value.
        /// </summary>
        IChoiceValue<SynchronizationSource> AScanSynchronization { get; }

        /// <summary>
        /// Gets the contexts of this context group.
        /// </summary>
        IReadOnlyList<IContext> Contexts { get; }

        /// <summary>
        /// Gets the context collection of this context group.
        /// </summary>
        IContextCollection ContextCollection { get; }

        /// <summary>
        /// Range: [0; +inf[
        /// </summary>
        IBoundedValue<double> TotalLawsAperture { get; }

        /// <summary>
        /// Gets the context group's context group gate collection.
        /// </summary>
        IGateCollection Gates { get; }

        /// <summary>
        /// Chooses how beams are formed; ConfigureBeamFormation applies a chosen type.
        /// </summary>
        IChoiceValue<FormationType> BeamFormationType { get; }

        /// <summary>
        /// Gets if the context group is active.
        /// </summary>
        IObservableValue<bool> IsGeneratorAvailable { get; }

        /// <summary>
        /// False when this group cannot generate laws itself, for example when custom laws are
        /// loaded through Configure.
        /// </summary>
        IObservableValue<bool> IsLawGenerationSupported { get; }

        /// <summary>
        /// Indicates if the computed beams delays have been adjusted to take into account the limitations of voltage levels
        /// and/or high voltage delays precision range and/or max probe element usage.
        ///
        /// By actual Minoza instrument hardware standard.
        /// </summary>
        IObservableValue<bool> AreDelaysAdjustedForInstrumentLimitations { get; }

        /// <summary>
        /// The errors from the DelayCalculator while computing a formation.
        /// </summary>
        IList<DelayCalculatorError> CalculationBeamErrors { get; }

        /// <summary>
        /// Return the probe assembly parameters that best match the pitch catch context group.
        /// Note: If multiple matches have been found, then the instrument selects the one that
        /// minimize the delta between the wedge length over probe length ratio and the element pitch.
        ///
        /// This algorithm is far from ideal. We need to find a unique identifier that would capture
        /// top level BU && SR &&  model number.
        /// </summary>
        /// <returns>The PCS parameters that best fits the context group's properties.</returns>
        IConventionalProbeAssemblyParameters FindConventionalPitchCatchProbeAssemblyRelatedToGroup();

        /// <summary>
        /// Gets the specimen velocity calibration object.
        /// </summary>
        IVelocity Velocity { get; }

        /// <summary>
        /// Gets the context group's wave type.
        /// </summary>
        IChoiceValue<WaveType> WaveType { get; }

        /// <summary>
        /// Inspection technique, pulse-echo or pitch-catch, as described in the interface summary;
        /// changes raise InspectionTechniqueChanged.
        /// </summary>
        IChoiceValue<InspectionTechnique> InspectionTechnique { get; }

        /// <summary>
        /// Gets a reference to the merged B-Scan window of this context group.
        /// </summary>
        /// <value>The merged B-Scan window.</value>
        IMergedBScanWindow MergedBScanWindow { get; }

        /// <summary>
        /// Generation parameters in use; CalculateAndConfigureBeams can take another set in their
        /// place.
        /// </summary>
        ICommonBeamGenerationParameters BeamGenerationParameters { get; }

        /// <summary>
        /// Gets the table of gates positions on the B-Scan through probe / angle.
        /// </summary>
        IContextGatePositioningProvider SoundPathBeamFormationPositioningProvider { get; }

        /// <summary>
        /// The ray tracing to allow coupling computation facility.
        /// </summary>
        IRayTracingAccessor RayTracing { get; }

        /// <summary>
        /// Gets the pulse width.
        /// </summary>
        IBoundedValue<double> PulseWidth { get; }

        /// <summary>
        /// Need to have write access for the GroupLoader.
        /// </summary>
        byte[] LawFile
        {
            // Raw law file bytes; the setter exists so the group loader can restore a stored law
            // file.
            get; set;
        }

        /// <summary>
        /// Search the id of the context whose refractive angle equal to the provided angle's absolute value. If input is out of range, then the first or
        /// the last one is returned.
        /// </summary>
        /// <returns>Return the context unique id.</returns>
        int GetContextID(double refractedAngle);

        /// <summary>
        /// Index of the last probe element used by the current laws.
        /// </summary>
        int GetLastElementUsed();

        /// <summary>
        /// Sets the reference amplitude from the given amplitude for the whole group.
        /// </summary>
        void SetToReferenceAmplitude(double currentAmplitude);

        /// <summary>
        /// Same as the overload above, for a single context only.
        /// </summary>
        void SetToReferenceAmplitude(double currentAmplitude, uint contextId);

        /// <summary>
        /// Keys are context ids and values are delays in unitOfDelays, so contexts missing from the
        /// dictionary keep their delays.
        /// </summary>
        void SetMultipleBeamDelays(IReadOnlyDictionary<uint, double> beamDelaysDictionary,
            UnitType unitOfDelays);
        /// <summary>
        /// Sets every beam delay to zero, for example before a new wedge delay calibration.
        /// </summary>
        void ZeroAllBeamDelays();

        /// <summary>
        /// Scan offset of each beam, in beam order.
        /// </summary>
        IReadOnlyList<int> GetBeamScanOffsets();

        /// <summary>
        /// Gets the A-Scan time resolution (not available if the context group has no context).
        /// </summary>
        double AscanTimeResolution { get; }

        /// <summary>
        /// True if context group is ToFD
        /// </summary>
        bool IsTofd { get; }

        /// <summary>
        /// Distance gain sizing information of the group.
        /// </summary>
        IDGSGroupInfo DgsInfo { get; }

        /// <summary>
        /// Setting this raises ApplySscanDgsCorrectionChanged.
        /// </summary>
        bool ApplySscanDgsCorrection { get; set; }

        /// <summary>
        /// Calculates and configures beams from explicit parameters; the flag says whether the
        /// delays are calculated.
        /// </summary>
        void CalculateAndConfigureBeams(ICommonBeamGenerationParameters beamGenerationParameters, bool calculateDelays);

        /// <summary>
        /// Calculates the law, formation and delays of this context group's beams. When new law is available, configure the current context group
        /// using this law.
        /// </summary>
        /// <param name="configure">If beam configuration is done or not</param>
        /// <param name="clearCalibration">If needed when context group geometry is changed to clear calibrations or not</param>
        void CalculateAndConfigureBeams(bool configure = true, bool clearCalibration = true);

        /// <summary>
        /// Creates an editor for the context set that creates the distance amplitude correction curve.
        /// </summary>
        /// <param name="modelGroup"> Model context group corresponding to this context group. </param>
        /// <param name="contextIndex"> Index of the context in the context group. </param>
        /// <param name="timeToPositionConverter"> The time to position converter. </param>
        /// <param name="amplitudeRatioToAmplitudeConverter"> The amplitude ratio to amplitude converter. </param>
        /// <returns> The editor </returns>
        IDistanceAmplitudeCorrectionEditor CreateDacEditor(
            IGroup modelGroup, int contextIndex,
            IUnitConverter<double> timeToPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter);

        /// <summary>
        /// Creates an editor for the context set that creates the distance amplitude correction curve for the read only cases ()
        /// </summary>
        IDistanceAmplitudeCorrectionEditor CreateReadOnlyDacEditor(
            IGroup modelGroup, int contextIndex,
            IUnitConverter<double> timeToPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter);

        /// <summary>
        /// Creates an editor for the context set that creates the distance amplitude correction curve for the live mode case.
        /// </summary>
        IDistanceAmplitudeCorrectionEditor CreateDacEditor(
            IGroup modelGroup, int contextIndex,
            IUnitConverter<double> timeToPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
            IDacChangedReporter dacChangedReporter,
            IPointMovedReporter pointMovedReporter);

        /// <summary>
        /// Creates a manual dac calibration
        /// </summary>
        /// <param name="modelGroup"> The model group to calibrate </param>
        /// <param name="contextIndex"> The index of the context to calibrate </param>
        /// <param name="timeToPositionConverter"> The converter from time to position </param>
        /// <param name="amplitudeRatioToAmplitudeConverter"> The converter from ratio to amplitude </param>
        /// <param name="percentageMode"> The percentage mode </param>
        /// <param name="calibrationContextSelector"> The context selector for the A-Scan of Calibration </param>
        /// <returns> The manual dac calibration </returns>
        IManualDacCalibration CreateManualDacCalibration(
            IGroup modelGroup, int contextIndex,
            IUnitConverter<double> timeToPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
            double percentageMode,
            IContextSelector calibrationContextSelector);

        /// <summary>
        /// Creates a DAC calibration.
        /// </summary>
        /// <param name="envelopeGrabber"> The envelope grabber. </param>
        /// <param name="timeToPositionConverter"> The converter from time to position. </param>
        /// <param name="amplitudeRatioToAmplitudeConverter"> The converter from amplitude/REFERENCE AMPLITUDE FACTOR to amplitude. </param>
        /// <param name="percentageMode"> The percentage mode. </param>
        /// <param name="unitSystem"> The system. </param>
        /// <returns> The manual dac calibration. </returns>
        IDacCalibration CreateDacCalibration(ICalibrationEnvelopeGrabber envelopeGrabber,
            IUnitConverter<double> timeToPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
            double percentageMode,
            UnitSystem unitSystem);

        /// <summary>
        /// Creates a wedge profiler calibration from the given input.
        /// </summary>
        IWedgeProfilerCalibration CreateWedgeProfilerCalibration(WedgeProfilerCalibrationInput input);

        /// <summary>
        /// Stores a distance gain sizing result for one context together with the gain used when it
        /// was measured.
        /// </summary>
        void ConfigureDistanceSizingCalibration(DistanceGainSizingInput input, double gainUsedForCalibration, IDistanceGainSizingOutput distanceGainSizingOutput, uint contextId);

        /// <summary>
        /// When gainUpdate is true the gain is also updated along with the sizing output.
        /// </summary>
        void ModifyDistanceGainSizingCalibration(DistanceGainSizingInput input, IDistanceGainSizingOutput output, uint contextId, bool gainUpdate);

        /// <summary>
        /// Recomputes the S-scan factors; the forced variant below runs even when nothing is seen
        /// as changed.
        /// </summary>
        void UpdateSscanFactors();

        /// <summary>
        /// Recomputes the S-scan factors unconditionally.
        /// </summary>
        void ForceUpdateSscanFactors();
        
        /// <summary>
        /// Removes the distance gain sizing calibration from the whole group.
        /// </summary>
        void ClearDistanceGainSizingCalibration();

        #region ToFD on Channel 0&1
        /// <summary>
        /// Applies a time-of-flight diffraction delta used with channels 0 and 1.
        /// </summary>
        void SetDeltaVt(double deltaVt);
        /// <summary>
        /// True when the sizing curve matches the current time-of-flight diffraction setup.
        /// </summary>
        bool IsSizingCurveSynchronized();
        #endregion

        /// <summary>
        /// Switches the formation type and rebuilds the beams.
        /// </summary>
        void ConfigureBeamFormation(FormationType formationType);

        /// <summary>
        /// isCustom defaults to true, so laws given without generation parameters are treated as
        /// custom.
        /// </summary>
        void Configure(LawsConfiguration laws, bool isCustom = true, IPhasedArrayBeamGenerationParameters beamParameters = null);

        /// <summary>
        /// Factor relating amplitude to the reference amplitude.
        /// </summary>
        void SetReferenceAmplitudeFactor(double factor);

        /// <summary>
        /// Rebuilds custom laws with their elements shifted by elementsOffset.
        /// </summary>
        void ReconfigureCustomLaws(uint elementsOffset);

        /// <summary>
        /// Raises the pipeline configuration change even if nothing changed, so listeners
        /// resynchronise.
        /// </summary>
        void ForceNotifyPipelineConfigurationChanged();

        /// <summary>
        /// Apply soft and hard setting to context group.
        /// If setting are done through a saved workspace selected from the operational ui screen,
        /// then set your workspace state isTemplate to true and set the inspectionMode to the
        /// input i.e inspection mode parameter.
        ///
        /// If the setting are performed through the IndustrialSetupScreen then the input
        /// isTemplate parameter can be set to false and inspectionMode to none.
        /// </summary>
        /// <param name="newSetup"> The group setup. </param>
        /// <param name="inspectionType"> To be consider iff isTemplate is set to true. </param>
        void ApplySetup(ContextGroupSetup newSetup, InspectionType inspectionType);

        /// <summary>
        /// Restores the time-of-flight diffraction default parameters of this group.
        /// </summary>
        void UpdateTofdDefaultParameters();

        /// <summary>
        /// Picks the default wave type; callOnVelocityChanged controls whether velocity change
        /// handling also runs.
        /// </summary>
        void SetDefaultWaveType(bool isDualLinearArray, bool callOnVelocityChanged);

        /// <summary>
        /// Accept the current calibration of DG
        /// </summary>
        void AcceptDgsCalibration();

        /// <summary>
        /// Replaces the stored delay calculator errors exposed by CalculationBeamErrors.
        /// </summary>
        void SetBeamCalculationErrors(IList<DelayCalculatorError> calculationBeamResult);

        /// <summary>
        /// Empties CalculationBeamErrors.
        /// </summary>
        void ClearBeamCalculationErrors();

        /// <summary>
        /// Recomputes beam geometry without recalculating laws.
        /// </summary>
        void UpdateBeamsGeometry();

        /// <summary>
        /// Returns the value of the distance between specimen and wedge if the conventional context group
        /// has been set with a virtual probe. Returns null otherwise.
        /// </summary>
        /// <param name="wedgeLengthInMeters"> The wedge's length in meters </param>
        /// <param name="wedgeRadiusInMeters"> The wedge's radius of curvature </param>
        /// <returns> The gap distance in meters or null if not available. </returns>
        double? GetWedgeToSpecimenGapInMeters(double wedgeLengthInMeters, double wedgeRadiusInMeters);

        /// <summary>
        /// Offset from the first beam to the zero index.
        /// </summary>
        double GetFirstBeamToZeroIndexOffset();

        /// <summary>
        /// Reacts to an inspection type change on this group.
        /// </summary>
        void OnInspectionTypeChanged();

        /// <summary>
        /// Supplies the source of the selected context id, which the group reads instead of owning.
        /// </summary>
        void SetSelectedContextIdGetter(IValueProperty<int> selectedContextId);

        /// <summary>
        /// Current probe positioning of this group.
        /// </summary>
        IProbePositioning GetProbePositioning();

        /// <summary>
        /// True when multi UT is available for this group.
        /// </summary>
        bool IsMultiUtAvailable();
    }
}
