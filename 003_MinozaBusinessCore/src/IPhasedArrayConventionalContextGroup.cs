namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Universal;
    using Minoza.BusinessCore.Calibration;
    using Minoza.BusinessCore.Calibration.Dac;
    using Minoza.BusinessCore.Calibration.Dgs;
    using Minoza.BusinessCore.Calibration.WedgeProfiler;
    using Minoza.BusinessCore.Conventional;
    using Minoza.BusinessCore.Data;
    using Minoza.BusinessCore.FocalLaws;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.RayTracing;
    using Minoza.BusinessCore.Setup;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model;
    using Minoza.Model.Data;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.Calibration;
    using Minoza.Model.UltrasoundTechnology.SingleElement;
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using Minoza.Model.UltrasoundTechnology.Sizing.Dac;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Group contract shared by phased-array and conventional inspection; it joins the common
    /// context-group members with the pulser and receiver settings of IUltrasoundSettings, and
    /// calibration services hand it back as their target group.
    /// </summary>
    public interface IPhasedArrayConventionalContextGroup : IContextGroup, IUltrasoundSettings
    {
        /// <summary>
        /// Raised when the law formation configuration changes, so views built on the current beams
        /// can rebuild them.
        /// </summary>
        event EventHandler LawFormationConfigurationChanged;

        event EventHandler GateCollectionChanged;

        event GatesEnabledChangedHandler GatesEnabledChanged;

        /// <summary>
        /// Carries the new technique as its argument, so handlers need not read InspectionTechnique
        /// again.
        /// </summary>
        event Action<InspectionTechnique> InspectionTechniqueChanged;

        /// <summary>
        /// Has no arguments; handlers read ApplySscanDgsCorrection to learn the new state.
        /// </summary>
        event Action ApplySscanDgsCorrectionChanged;

        /// <summary>
        /// Gets the A-scan window
        /// </summary>
        IAScanWindow AScanWindow { get; }

        /// <summary>
        /// Gets scan synchronization
        /// </summary>
        IChoiceValue<SynchronizationSource> AScanSynchronization { get; }

        /// <summary>
        /// Gets the context list of this group
        /// </summary>
        IReadOnlyList<IContext> Contexts { get; }

        /// <summary>
        /// Gets the context collection of this group
        /// </summary>
        IContextCollection ContextCollection { get; }

        /// <summary>
        /// Gets the total span of apertures in millimeter
        /// </summary>
        IBoundedValue<double> TotalLawsAperture { get; }

        /// <summary>
        /// Gets the collection of gates of this group
        /// </summary>
        IGateCollection Gates { get; }

        /// <summary>
        /// Gets how layers interfaces from water towards metal are taken into account when computing delays
        /// </summary>
        IChoiceValue<FormationType> BeamFormationType { get; }

        /// <summary>
        /// Gets if there is at least an UT generator 
        /// </summary>
        IObservableValue<bool> IsGeneratorAvailable { get; }

        /// <summary>
        /// Gets if the instrument supports the law generation for FocalLaw or Beam parameters.
        /// </summary>
        IObservableValue<bool> IsLawGenerationSupported { get; }

        /// <summary>
        /// Gets if the law delay are adjusted 
        /// </summary>
        IObservableValue<bool> AreDelaysAdjustedForInstrumentLimitations { get; }

        /// <summary>
        /// Errors from the last delay calculation; SetBeamCalculationErrors fills this list and
        /// ClearBeamCalculationErrors empties it.
        /// </summary>
        IList<DelayCalculatorError> CalculationBeamErrors { get; }

        /// <summary>
        /// Returns the pitch-catch assembly linked to this group; callers should be ready for a
        /// group that has none.
        /// </summary>
        IPitchCatchProbeAssembly FindAssemblyRelatedToGroup();

        IVelocity Velocity { get; }

        IChoiceValue<WaveType> WaveType { get; }

        IChoiceValue<InspectionTechnique> InspectionTechnique { get; }

        ICommonBeamGenerationParameters BeamGenerationParameters { get; }

        IAngleCorrectedBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider { get; }

        IVolumeCorrectedBeamFormationPositioningProvider VolumeCorrectedBeamFormationPositioningProvider { get; }

        IContextGatePositioningProvider SoundPathBeamFormationPositioningProvider { get; }

        IRayTracingAccessor RayTracing { get; }

        IBoundedValue<double> PulseWidth { get; }

        /// <summary>
        /// Raw law data kept as bytes; the setter replaces the whole content rather than editing it
        /// in place.
        /// </summary>
        byte[] LawFile { get; set; }

        /// <summary>
        /// Maps a refracted angle to the id of the context that fires at that angle.
        /// </summary>
        int GetContextID(double refractedAngle);

        int GetLastElementUsed();

        /// <summary>
        /// The overload without a context id applies to the whole group, while the other one is
        /// limited to a single context.
        /// </summary>
        void SetToReferenceAmplitude(double currentAmplitude);

        void SetToReferenceAmplitude(double currentAmplitude, UInt32 contextId);

        /// <summary>
        /// Every delay in the dictionary is read in the unit given by unitOfDelays, and each key is
        /// a context id.
        /// </summary>
        void SetMultipleBeamDelays(IReadOnlyDictionary<UInt32, double> beamDelaysDictionary, UnitType unitOfDelays);

        /// <summary>
        /// Sets every beam delay to zero in one call instead of sending an all-zero dictionary.
        /// </summary>
        void ZeroAllBeamDelays();

        IReadOnlyList<int> GetBeamScanOffsets();

        /// <summary>
        /// Time between A-scan samples, which gives the smallest time step a position can take on
        /// the A-scan.
        /// </summary>
        double AscanTimeResolution { get; }

        bool IsTofd { get; }

        /// <summary>
        /// Information about this group in case the context are calibrated for DGS measurement.
        /// </summary>
        IDGSGroupInfo DgsInfo { get; }

        /// <summary>
        /// Gets or sets if the sscan dgs correction is applyed
        /// </summary>
        bool ApplySscanDgsCorrection { get; set; }

        /// <summary>
        /// Should be called to configure beam generation parameters like scan offset
        /// </summary>
        /// <param name="beamGenerationParameters">New beam generation parameters</param>
        /// <param name="isBeamTriggeringGenerationActivated">Value indicating if system is in beam generation mode</param>
        void ConfigureBeamParameters(ICommonBeamGenerationParameters beamGenerationParameters, bool isBeamTriggeringGenerationActivated);

        /// <summary>
        /// Create a model DAC editor on this group
        /// </summary>
        /// <param name="modelGroup">model group used to provide access to multiple group calibration</param>
        /// <param name="contextIndex">index of the context grabbing echo signal</param>
        /// <param name="timeToPositionConverter">converts time being UI internal to position granted by user units</param>
        /// <param name="amplitudeRatioToAmplitudeConverter">convert amplitude ratio into user amplitude based on reference</param>
        /// <returns>DAC model object</returns>
        IDistanceAmplitudeCorrectionEditor CreateDacEditor(IGroup modelGroup, int contextIndex, IUnitConverter<double> timeToPositionConverter, IUnitConverter<double> amplitudeRatioToAmplitudeConverter);

        /// <summary>
        /// Create a model read only DAC editor for a context on a group
        /// </summary>
        /// <param name="modelGroup">model group used to provide access to multiple group calibration</param>
        /// <param name="contextIndex">index of the context grabbing echo signal</param>
        /// <param name="timeToPositionConverter">converts time being UI internal to position granted by user units</param>
        /// <param name="amplitudeRatioToAmplitudeConverter">convert amplitude ratio into user amplitude based on reference</param>
        /// <returns>DAC model object</returns>
        IDistanceAmplitudeCorrectionEditor CreateReadOnlyDacEditor(IGroup modelGroup, int contextIndex, IUnitConverter<double> timeToPositionConverter, IUnitConverter<double> amplitudeRatioToAmplitudeConverter);

        /// <summary>
        /// Create a model DAC editor on this group
        /// </summary>
        /// <param name="modelGroup">model group used to provide access to multiple group calibration</param>
        /// <param name="contextIndex">index of the context grabbing echo signal</param>
        /// <param name="timeToPositionConverter">converts time being UI internal to position granted by user units</param>
        /// <param name="amplitudeRatioToAmplitudeConverter">convert amplitude ratio into user amplitude based on reference</param>
        /// <param name="dacChangedReporter">report of dac changes</param>
        /// <param name="pointMovedReporter">report of point movements</param>
        /// <returns>DAC model object</returns>
        IDistanceAmplitudeCorrectionEditor CreateDacEditor(
            IGroup modelGroup,
            int contextIndex,
            IUnitConverter<double> timeToPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
            IDacChangedReporter dacChangedReporter,
            IPointMovedReporter pointMovedReporter);

        /// <summary>
        /// Create a Manual DAC calibration on this group
        /// </summary>
        /// <param name="modelGroup">Group used to provide access to multiple group calibration</param>
        /// <param name="contextIndex">Index of the context grabbing echo signal</param>
        /// <param name="timeToPositionConverter">Converts time being UI internal to position granted by user units</param>
        /// <param name="amplitudeRatioToAmplitudeConverter">Converts amplitude ratio into user amplitude based on reference
        /// </param>
        /// <param name="percentageMode">Value that represents 100% amplitude</param>
        /// <param name="calibrationContextSelector">Context selector of currently calibrated contexts</param>
        /// <returns>Manual DAC calibration for this group on the given context</returns>
        IManualDacCalibration CreateManualDacCalibration(
            IGroup modelGroup,
            int contextIndex,
            IUnitConverter<double> timeToPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
            double percentageMode,
            IContextSelector calibrationContextSelector);

        /// <summary>
        /// Unlike the editor factories, this one takes no context index; the envelope grabber
        /// supplies the data for every selected context.
        /// </summary>
        IDacCalibration CreateDacCalibration(
            ICalibrationEnvelopeGrabber envelopeGrabber,
            IUnitConverter<double> timeToPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
            double percentageMode,
            Minoza.Model.Display.UnitSystem unitSystem);

        /// <summary>
        /// Create a wedge profiler calibration for the group
        /// </summary>
        /// <param name="input">Inputs of the Wedge profiler calibration</param>
        /// <returns>WedgeProfiler calibration object</returns>
        IWedgeProfilerCalibration CreateWedgeProfilerCalibration(WedgeProfilerCalibrationInput input);

        /// <summary>
        /// Configure DGS Sizing calibration on the whole group
        /// </summary>
        /// <param name="input">Input that defines the sizing each angle should use</param>
        /// <param name="gainUsedForCalibration">Gain that was used during the calibration</param>
        /// <param name="distanceGainSizingOutput">Data that defines the DGS.</param>
        /// <param name="contextId">Id of the context we want to configure</param>
        void ConfigureDistanceSizingCalibration(DistanceGainSizingInput input, double gainUsedForCalibration, IDistanceGainSizingOutput distanceGainSizingOutput, uint contextId);

        /// <summary>
        /// Modify DGS Sizing calibration on the whole group
        /// </summary>
        /// <param name="input">Input that defines the sizing each angle should use</param>
        /// <param name="output">Data that defines the DGS.</param>
        /// <param name="contextId">Id of the context we want to configure</param>
        /// <param name="gainUpdate">Should a gain update be calculated</param>
        void ModifyDistanceGainSizingCalibration(DistanceGainSizingInput input, IDistanceGainSizingOutput output, uint contextId, bool gainUpdate);

        /// <summary>
        /// Sets the sscan dgs correction
        /// </summary>
        void UpdateSscanFactors();

        /// <summary>
        /// Updates sscan dgs correction.
        /// In case when it need to update sscan dgs correction without fire cations about new
        /// values (that in case when dgs sizing wasn't changed), then it just aren't fired.
        /// </summary>
        void ForceUpdateSscanFactors();

        /// <summary>
        /// Clear Distance Gain Sizing Calibration
        /// </summary>
        void ClearDistanceGainSizingCalibration();

        /// <summary>
        /// Set Delta Vt in DGS object.
        /// </summary>
        void SetDeltaVt(double deltaVt);

        /// <summary>
        /// Check whether all contexts in the group are synchronized in the configured need gain
        /// </summary>
        /// <returns>Is sizing curves synchronized</returns>
        bool IsSizingCurveSynchronized();

        /// <summary>
        /// Configure the group with formation type to use to compute beams
        /// </summary>
        /// <param name="formationType"> The formation type </param>
        void ConfigureBeamFormation(FormationType formationType);

        /// <summary>
        /// Configure the group with focal laws
        /// </summary>
        /// <param name="laws">Focal law to use</param>
        /// <param name="isCustom">Specific parameters for custom case : only used in the Apollo 5 context</param>
        /// <param name="beamParameters">Group beam generation parameters</param>
        void Configure(LawsConfiguration laws, bool isCustom = true, IPhasedArrayBeamGenerationParameters beamParameters = null);

        /// <summary>
        /// Setup reference amplitude factor for angles 2 and 3 while angle 1 is calibrated
        /// </summary>
        /// <param name="factor">reference amplitude factor</param>
        void SetReferenceAmplitudeFactor(double factor);

        /// <summary>
        /// Configures a new set of custom laws.
        /// </summary>
        /// <param name="elementsOffset">The number of elements to shift by from the first one</param>
        void ReconfigureCustomLaws(uint elementsOffset);

        /// <summary>
        /// Sends the pipeline configuration notification even when no setting changed, so that
        /// listeners resynchronise.
        /// </summary>
        void ForceNotifyPipelineConfigurationChanged();

        /// <summary>
        /// Replaces the current group settings with the ones held in newSetup.
        /// </summary>
        void ApplySetup(ContextGroupSetup newSetup);

        /// <summary>
        /// Resets the TOFD parameters to their defaults; this matters only when IsTofd is true.
        /// </summary>
        void UpdateTofdDefaultParameters();

        /// <summary>
        /// Sets the default wavetype.
        /// </summary>
        /// <param name="isDualLinearArray">if the group has a dual linear array.</param>
        void SetDefaultWaveType(bool isDualLinearArray);

        /// <summary>
        /// Accepts the group DGS calibration
        /// </summary>
        void AcceptDgsCalibration();

        /// <summary>
        /// Sets calculation beam error
        /// </summary>
        /// <param name="calculationBeamResult">The result of delay calculation action if it has errors</param>
        void SetBeamCalculationErrors(IList<DelayCalculatorError> calculationBeamResult);

        /// <summary>
        /// Clears calculation beam errors
        /// </summary>
        void ClearBeamCalculationErrors();

        /// <summary>
        /// Updates Geometries of the group beams if needed.
        /// </summary>
        void UpdateBeamsGeometry();

        /// <summary>
        /// Calculates gap between wedge and specimen. Returns null if can't do that. 
        /// </summary>
        /// <param name="wedgeLengthInMeters">Wedge length in meters.</param>
        /// <param name="wedgeRadiusInMeters">Wedge radius in meters.</param>
        /// <returns>Gap value in meters.</returns>
        double? GetWedgeToSpecimenGapInMeters(double wedgeLengthInMeters, double wedgeRadiusInMeters);
    }

    /// <summary>
    /// Conventional or Phasedarray context group.
    /// Provides information about plate generator.
    /// See also <see cref="IConventionalContextGroup"/>
    /// and <see cref="IPhasedArrayConventionalContextGroup"/>
    /// </summary>
    public interface IPlateGenerator
    {
        /// <summary>
        /// Gets specimen thickness. Can be Ambiguous value if specimen is not calibrated.
        /// </summary>
        IBoundedValue<double> Thickness { get; }
    }
}
