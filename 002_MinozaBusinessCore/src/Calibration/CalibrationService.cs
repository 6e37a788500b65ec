/*
 * Runs a calibration session over a set of context groups and computes distance gain sizing (DGS)
 * curves. Begin snapshots every group into a backup keyed by group ID. Done restores those
 * snapshots unless PreventRestoreNonCalibratableValues was called in between, then disposes the
 * input objects handed out during the session. For DGS, the public methods gather velocities,
 * gains, A-scan window limits and probe data from the target group and build a DGSInput.
 * GetDgsResult then runs it through a dual-element, round, rectangular or phased-array probe
 * model. Other calibration types delegate to static calculators, and reset results wrap a clear
 * action that runs only when applied.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Builder;
using DGSCLI;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Calibration
{
	public class CalibrationService : ICalibrationService
	{
		readonly IDevice _device;
		readonly DeviceCapabilities _caps;
		IReadOnlyList<IContextGroup> _groups;
		/// <summary>
		/// Snapshots from the last Begin, keyed by group ID and replaced wholesale on each Begin;
		/// read when restoring in Done and when a sensitivity reset recovers the group gain.
		/// </summary>
		Dictionary<uint, ContextGroupBackup> _backups = new Dictionary<uint, ContextGroupBackup>();
		/// <summary>
		/// Set by Begin, cleared by PreventRestoreNonCalibratableValues, and checked by Done to
		/// decide whether the backups are written back.
		/// </summary>
		bool _mustRestoreNonCalibratableValues;

		/// <summary>
		/// Inputs created for the session that Done must dispose; only sensitivity and wedge delay
		/// inputs are added here.
		/// </summary>
		readonly List<IDisposable> _disposableResources = new List<IDisposable>();

		public CalibrationService(IDevice device, DeviceCapabilities caps)
		{
			_device = device;
			_caps = caps;
		}

		/// <summary>
		/// Snapshots are taken now, so this must run before any group value is changed;
		/// ToDictionary throws if two groups share an ID.
		/// </summary>
		public void Begin(IReadOnlyList<IContextGroup> groups)
		{
			_groups = groups;
			_backups = groups.ToDictionary(g => g.ID, g => new ContextGroupBackup(g));
			_mustRestoreNonCalibratableValues = true;
		}

		public void Done()
		{
			if (_mustRestoreNonCalibratableValues)
			{
				// When the device is a Device with a data pipeline, the restore runs inside the
				// scope object it returns; otherwise the expression is null, which using accepts,
				// and the restore runs without a scope.
				using ((_device as Device)?.DataPipeline?.GetScopeStopStarter(nameof(Done)))
				{
					RestoreNonCalibratableValues();
				}
			}

			var disposables = new List<IDisposable>(_disposableResources); // copying the list before clearing is required as some may try to remove from the original (like PropertyChangeObserver does)
			_disposableResources.Clear();
			disposables.ForEach(disposable => disposable.Dispose());
			// Clearing the groups makes a later Done restore nothing, because
			// RestoreNonCalibratableValues returns early on null.
			_groups = null;
		}

		public void PreventRestoreNonCalibratableValues()
		{
			_mustRestoreNonCalibratableValues = false;
		}

		void RestoreNonCalibratableValues()
		{
			if (_groups == null)
				return;

			foreach (var group in _groups)
			{
				// Every group has an entry, because Begin builds the backups from this same list.
				_backups[group.ID].Apply();
			}
		}

		// ICalibrationService:
		#region ICalibrationService Implementation

		public ICalibrationResult CreateResetCalibrationResult(IPhasedArrayConventionalContextGroup targetContextGroup, CalibrationType calibrationType)
		{
			// Captured now, but the lambdas below act on it only when the result's Apply is
			// called.
			var calibrationState = targetContextGroup.CalibrationState;

			switch (calibrationType)
			{
				case CalibrationType.Velocity:
					return new ClearCalibrationResult(() => calibrationState.ClearVelocityCalibration(), targetContextGroup);
				case CalibrationType.Sensitivity:
					// A sensitivity reset also puts back the acquisition gain saved at Begin.
					return new ClearCalibrationResult(CreateResetSensitivityAction(targetContextGroup, calibrationState), targetContextGroup);
				case CalibrationType.WedgeDelay:
					return new ClearCalibrationResult(() => calibrationState.ClearWedgeDelayCalibration(), targetContextGroup);
				case CalibrationType.TimeCorrectedGain:
					return new ClearCalibrationResult(() => calibrationState.ClearTimeCorrectedGainCalibration(), targetContextGroup);
				case CalibrationType.DistanceGainSizing:
					return new ClearCalibrationResult(() => calibrationState.ClearDistanceGainSizingCalibration(), targetContextGroup);
				default:
					throw new NotSupportedException($"Reset {calibrationType} is unsupported");
			}
		}

		public IDistanceGainSizingOutput CalculateDistanceGainSizingCurve(uint contextIndex, DistanceGainSizingInput input)
		{
			// Factor from the window's time unit to seconds, e.g. a start of 10 in microseconds
			// becomes 10e-6 s.
			var timeToSecondFactor = UnitUtils.GetConversionFactor(input.TargetGroup.AScanWindow.ProgrammedStartInTime.Unit, UnitType.Second);
			// Picks which probe supplies the wedge velocity, which gain limit applies and which
			// probe model is used.
			var isUt = input.TargetGroup.GroupTechnology is Technology.ConventionalUltrasound;
			var foundConventionalProbe = FindGroupConventionalProbe(input);
			var foundPhasedArrayProbe = FindGroupPhasedArrayProbe(input);
			var wedgeVelocity = GetWedgeVelocity(isUt, foundConventionalProbe, foundPhasedArrayProbe);
			var materialVelocity = input.TargetGroup.Velocity.TotalVelocity.Value;
			// A negative programmed start is clamped to 0, and the stop is the range added to that
			// clamped start.
			var startAmplitudeTime = Math.Max(input.TargetGroup.AScanWindow.ProgrammedStartInTime.Value, 0);
			var stopAmplitudeTime = input.TargetGroup.AScanWindow.ProgrammedRangeInTime.Value + startAmplitudeTime;

			// Chosen by group technology here; ModifyDistanceGainSizing picks it by connector
			// technology instead.
			var maxGain = isUt ? _caps.ConventionalCapabilities.Gain.UpperBoundary : _caps.PhasedArrayCapabilities.UTChainGainLimits.UpperBoundary;

			// The context's beam delay is taken as microseconds and converted to seconds, then
			// added to the wedge delay in seconds.
			var beamDelayInM = UnitUtils.Convert(input.TargetGroup.Contexts[(int)contextIndex].BeamDelay, UnitType.Microsecond, UnitType.Second);
			// Window times become depths as time × factor × velocity / 2, halving the round trip:
			// 20 µs at 5900 m/s gives 20e-6 × 5900 / 2 = 0.059 m. The gain passed is the group
			// total gain plus the context's gain offset.
			var dgsInput = new DGSInput(input.DeltaVkIndB, maxGain, 0, input.DeltaVIndB, materialVelocity, wedgeVelocity,
				new DGSRegistrationLevel(input.RegistrationLevelInMeter), input.CalibrationBlockAttenuationIndBPerMeter,
				input.SpecimenAttenuationIndBPerMeter, input.TargetGroup.GroupGain.TotalGain.Value + input.TargetGroup.Contexts[(int)contextIndex].GainOffset.Value,
				ConvertReflectorType(input.ReflectorType), input.ReflectorDiameterInMeter, input.EchoAmplitudeInPercent,
				input.EchoFullPathPositionInSecond, beamDelayInM + input.TargetGroup.WedgeDelay.ValueIn(UnitType.Second), startAmplitudeTime * timeToSecondFactor * materialVelocity / 2, stopAmplitudeTime * timeToSecondFactor * materialVelocity / 2, 0);
			// Passes updateGain as false.
			var dgsResult = GetDgsResult(input, dgsInput, foundConventionalProbe, foundPhasedArrayProbe, updateGain: false, isUt, (int)contextIndex, GetElementQuantity(input.TargetGroup));
			// A null result gives a null output; otherwise the reported gain is the DGS input's
			// total beam gain minus DeltaVk.
			return dgsResult is null
				? null
				: new DistanceGainSizingOutput(contextIndex, dgsInput.totalBeamGainInDb - input.DeltaVkIndB, dgsResult, input);
		}

		/// <summary>
		/// Aperture of the beam formation, cast to the parameter type matching the formation;
		/// conventional counts as one element and any other formation throws.
		/// </summary>
		static int GetElementQuantity(IPhasedArrayConventionalContextGroup group)
		{
			switch (group.BeamFormationType.Value)
			{
				case FormationType.Sectorial:
					return ((ISectorialBeamGenerationParameters)group.BeamGenerationParameters).ElementAperture.Value;
				case FormationType.Compound:
					return ((ICompoundBeamGenerationParameters)group.BeamGenerationParameters).ElementAperture.Value;
				case FormationType.Linear:
				case FormationType.LinearAtZero:
					return ((ILinearBeamGenerationParameters)group.BeamGenerationParameters).ElementAperture.Value;
				case FormationType.Conventional:
					return 1;
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Only phased-array groups look up a probe; every other technology gets null.
		/// </summary>
		IPhasedArrayProbe FindGroupPhasedArrayProbe(DistanceGainSizingInput input)
		{
			var probeAssemblyIdentifier = input.TargetGroup.ProbeAssemblyIdentifier;
			if (input.TargetGroup.GroupTechnology == Technology.PhasedArrayUltrasound)
			{
				_device.TryGetProbeAssembly(probeAssemblyIdentifier, out IPhasedArrayProbeAssembly paProbeAssembly);
				var foundPhasedArrayProbe = paProbeAssembly.ConfiguredProbePulser.Value;
				return foundPhasedArrayProbe;
			}
			return null;
		}

		IConventionalProbe FindGroupConventionalProbe(DistanceGainSizingInput input)
		{
			return FindGroupConventionalProbe(input.TargetGroup);
		}

		/// <summary>
		/// Returns null unless the group is conventional, so at most one of the two probe lookups
		/// yields a probe.
		/// </summary>
		IConventionalProbe FindGroupConventionalProbe(IContextGroup paUtGroup)
		{
			var probeAssemblyIdentifier = paUtGroup.ProbeAssemblyIdentifier;
			if (paUtGroup.GroupTechnology == Technology.ConventionalUltrasound)
			{
				_device.TryGetProbeAssembly(probeAssemblyIdentifier, out IConventionalProbeAssembly utProbeAssembly);
				var conventionalProbe = utProbeAssembly.ConfiguredProbePulser.Value;
				return conventionalProbe;
			}
			return null;
		}

		static double GetWedgeVelocity(bool isUt, IConventionalProbe utProbe, IPhasedArrayProbe paProbe)
		{
			if (isUt)
			{
				return utProbe.Wedge.Velocity;
			}
			return paProbe.Wedge.Velocity;
		}

		/// <summary>
		/// Unlike the calculation above, the block attenuation, gain, echo amplitude and echo
		/// position come from the context's stored DGS info, and the reflector diameter from the
		/// group's. The curve is thus rebuilt from the stored calibration, while velocities, window
		/// and specimen attenuation are current. An output is built even when the result is null.
		/// </summary>
		public IDistanceGainSizingOutput ModifyDistanceGainSizing(uint contextIndex, DistanceGainSizingInput input, bool updateGain = false)
		{
			var timeToSecondFactor = UnitUtils.GetConversionFactor(input.TargetGroup.AScanWindow.ProgrammedStartInTime.Unit, UnitType.Second);
			var isUt = input.TargetGroup.GroupTechnology is Technology.ConventionalUltrasound;
			var foundConventionalProbe = FindGroupConventionalProbe(input);
			var foundPhasedArrayProbe = FindGroupPhasedArrayProbe(input);
			var wedgeVelocity = GetWedgeVelocity(isUt, foundConventionalProbe, foundPhasedArrayProbe);
			var materialVelocity = input.TargetGroup.Velocity.TotalVelocity.Value;
			var startAmplitudeTime = Math.Max(input.TargetGroup.AScanWindow.ProgrammedStartInTime.Value, 0);
			var stopAmplitudeTime = input.TargetGroup.AScanWindow.ProgrammedRangeInTime.Value + startAmplitudeTime;
			var maxGain = input.TargetGroup.ConnectorTechnology is Technology.ConventionalUltrasound
				? _caps.ConventionalCapabilities.Gain.UpperBoundary
				: _caps.PhasedArrayCapabilities.UTChainGainLimits.UpperBoundary;

			var dgsContextInfo = input.TargetGroup.Contexts[(int)contextIndex].DgsInfo;
			var dgsGroupInfo = input.TargetGroup.DgsInfo;

			// The gain recorded at calibration time, not the group's current gain.
			var gainForModify = dgsContextInfo.GainUsedForCalibration;
			var beamDelayInM = UnitUtils.Convert(input.TargetGroup.Contexts[(int)contextIndex].BeamDelay, UnitType.Microsecond, UnitType.Second);
			var dgsInput = new DGSInput(input.DeltaVkIndB, maxGain, 0, input.DeltaVIndB, materialVelocity, wedgeVelocity,
				new DGSRegistrationLevel(input.RegistrationLevelInMeter), dgsContextInfo.CalibrationBlockAttenuation,
				input.SpecimenAttenuationIndBPerMeter, gainForModify, ConvertReflectorType(input.ReflectorType),
				dgsGroupInfo.ReflectorDiameter, dgsContextInfo.EchoAmplitude, dgsContextInfo.EchoPosition,
				beamDelayInM + input.TargetGroup.WedgeDelay.ValueIn(UnitType.Second), startAmplitudeTime * timeToSecondFactor * materialVelocity / 2, stopAmplitudeTime * timeToSecondFactor * materialVelocity / 2, 0);

			var dgsResult = GetDgsResult(input, dgsInput, foundConventionalProbe, foundPhasedArrayProbe, updateGain, isUt, (int)contextIndex, GetElementQuantity(input.TargetGroup));
			return new ModifiedDistanceGainSizingOutput(contextIndex, input, dgsResult, updateGain) { };
		}

		/// <summary>
		/// Sends conventional groups to the conventional probe model and all others to the
		/// phased-array model.
		/// </summary>
		private static DGSResult GetDgsResult(DistanceGainSizingInput input, DGSInput dgsInput,
			IConventionalProbe utProbe, IPhasedArrayProbe paProbe, bool updateGain, bool isUt, int contextIndex, int elementQuantity)
		{
			DGSResult dgsResult;
			if (isUt)
			{
				dgsResult = CalibrateDgs(input, dgsInput, utProbe, updateGain);
			}
			else
			{
				dgsResult = CalibrateDgs(input, dgsInput, paProbe, updateGain, contextIndex, elementQuantity);
			}

			return dgsResult;
		}

		/// <summary>
		/// Dual-element probes use tabulated coefficients and a near field looked up by pulser
		/// model. Round elements pass their diameter as both dimensions, and any other element is
		/// treated as rectangular length by width.
		/// </summary>
		static DGSResult CalibrateDgs(DistanceGainSizingInput input, DGSInput dgsInput, IConventionalProbe probe, bool updateGain)
		{
			var dgsCalculator = new DGSCalculator();
			DGSResult dgsResult;
			if (probe.ProbeConfigurationType == Model.Probe.ProbeConfigurationType.DualElement)
			{
				var dualProbeNearField = DualProbeNearField.GetDualProbeNearField(probe.Pulser.Model);
				// A near field of zero or less returns an ERROR result without calling the
				// calculator.
				if (dualProbeNearField <= 0)
				{
					dgsResult = CreateFailedDgsResult();
				}
				else
				{
					var diameter = input.ReflectorDiameterInMeter;
					// For side-drilled holes the coefficients are looked up with a fixed 0.03
					// diameter instead of the input diameter.
					if (input.ReflectorType == DistanceGainSizingReflectorType.SDH)
					{
						diameter = 0.03;
					}

					// Rear-echo coefficients are keyed by reflector diameter and front-echo ones
					// by registration level; each coefficient array needs at least seven entries.
					var rearCoefficients = DualProbeDgsCoefficients.GetCoefficients(probe.Pulser.Model, diameter);
					var dualEchoRear = new DGSDualProbe(probe.Pulser.InspectionFrequency, rearCoefficients.RangeStartInMeter, rearCoefficients.RangeEndInMeter,
						rearCoefficients.Coefficients[0], rearCoefficients.Coefficients[1], rearCoefficients.Coefficients[2], rearCoefficients.Coefficients[3],
						rearCoefficients.Coefficients[4], rearCoefficients.Coefficients[5], rearCoefficients.Coefficients[6], dualProbeNearField);

					var frontCoefficients = DualProbeDgsCoefficients.GetCoefficients(probe.Pulser.Model, input.RegistrationLevelInMeter);
					var dualEchoFront = new DGSDualProbe(probe.Pulser.InspectionFrequency, frontCoefficients.RangeStartInMeter, frontCoefficients.RangeEndInMeter,
						frontCoefficients.Coefficients[0], frontCoefficients.Coefficients[1], frontCoefficients.Coefficients[2], frontCoefficients.Coefficients[3],
						frontCoefficients.Coefficients[4], frontCoefficients.Coefficients[5], frontCoefficients.Coefficients[6], dualProbeNearField);

					dgsResult = dgsCalculator.Calibrate(dgsInput, dualEchoRear, dualEchoFront, updateGain, input.TargetGroup.GroupGain.TotalGain.Value);
				}
			}
			else if (probe.Pulser.RoundElement != null)
			{
				var dgsSingleProbe = new DGSSingleProbe(ElementShape.ROUND, probe.Pulser.RoundElement.Diameter,
					probe.Pulser.RoundElement.Diameter, probe.Pulser.InspectionFrequency);

				dgsResult = dgsCalculator.Calibrate(dgsInput, dgsSingleProbe, updateGain, input.TargetGroup.GroupGain.TotalGain.Value);
			}
			else
			{
				var dgsSingleProbe = new DGSSingleProbe(ElementShape.RECTANGULAR, probe.Pulser.RectangularElement.Length,
					probe.Pulser.RectangularElement.Width, probe.Pulser.InspectionFrequency);

				dgsResult = dgsCalculator.Calibrate(dgsInput, dgsSingleProbe, updateGain, input.TargetGroup.GroupGain.TotalGain.Value);
			}

			return dgsResult;
		}

		/// <summary>
		/// Models the active aperture as one rectangular element: elevation by element length times
		/// element count. For example, 0.6 mm elements with an aperture of 16 give 9.6 mm.
		/// </summary>
		static DGSResult CalibrateDgs(DistanceGainSizingInput input, DGSInput dgsInput, IPhasedArrayProbe probe, bool updateGain, int contextIndex, int elementQuantity)
		{
			var dgsCalculator = new DGSCalculator();
			var dgsSingleProbe = new DGSSingleProbe(ElementShape.RECTANGULAR, probe.Pulser.Elevation,
				 probe.Pulser.PrimaryAxis.ElementLength * elementQuantity, probe.Pulser.InspectionFrequency);

			// Uses the context's gain offset on top of the group gain, unlike the conventional
			// path, which passes only the group gain.
			var orientedGain = input.TargetGroup.GroupGain.TotalGain.Value + input.TargetGroup.Contexts[contextIndex].GainOffset.Value;
			var dgsResult = dgsCalculator.Calibrate(dgsInput, dgsSingleProbe, updateGain, orientedGain);
			return dgsResult;
		}

		/// <summary>
		/// All values zero, an empty curve and ERROR status.
		/// </summary>
		static DGSResult CreateFailedDgsResult()
		{
			var dgsGain = new DGSGain(0, 0);
			var dgsRegistrationLevel = new DGSRegistrationLevel(0);
			var dgsCurve = new DGSCurve();
			return new DGSResult(dgsGain, 0, 0, 0, dgsRegistrationLevel, 0, 0, 0, 0, 0, dgsCurve, DGSResultStatus.ERROR);
		}

		/// <summary>
		/// Any reflector type not listed falls back to side-drilled hole.
		/// </summary>
		static ReflectorType ConvertReflectorType(DistanceGainSizingReflectorType inputReflectorType)
		{
			switch (inputReflectorType)
			{
				case DistanceGainSizingReflectorType.FBH:
					return ReflectorType.FLAT_BOTTOM_HOLE;
				case DistanceGainSizingReflectorType.SDH:
					return ReflectorType.SIDE_DRILLED_HOLE;
				case DistanceGainSizingReflectorType.K1:
					return ReflectorType.RECTANGULAR_REFLECTOR;
				case DistanceGainSizingReflectorType.K2:
					return ReflectorType.DISK_SHAPED_REFLECTOR;
				case DistanceGainSizingReflectorType.Backwall:
					return ReflectorType.SPHERICAL_DISK;
				default:
					return ReflectorType.SIDE_DRILLED_HOLE;
			}
		}

		/// <summary>
		/// The backup gain is read when the result is created, from the Begin snapshot. If the
		/// group was not in that snapshot, the action only clears the sensitivity state.
		/// </summary>
		Action CreateResetSensitivityAction(IContextGroup targetContextGroup, ICalibrationState state)
		{
			double? backupGain = null;
			ContextGroupBackup backup;
			if (_backups.TryGetValue(targetContextGroup.ID, out backup))
			{
				backupGain = backup.GroupGain;
			}

			return () =>
			{
				state.ClearSensitivityCalibration();
				if (backupGain.HasValue)
				{
					targetContextGroup.GroupGain.AcquisitionGain.Value = backupGain.Value;
				}
			};
		}


		public IVelocityCalibrationResult ComputeCalibration(VelocityCalibrationInputs inputs)
		{
			return VelocityCalibration.Calibrate(inputs);
		}

		public ISensitivityCalibrationResult ComputeCalibration(ISensitivityCalibrationInputs inputs)
		{
			return SensitivityCalibration.Calibrate(inputs);
		}

		public ISensitivityCalibrationResult Interpolate(IEnumerable<ISensitivityCalibrationResult> inputs, IReadOnlyList<uint> contextIds)
		{
			return SensitivityCalibration.Interpolate(inputs, contextIds);
		}

		public IWedgeDelayCalibrationResult ComputeCalibration(IWedgeDelayCalibrationInputs inputs)
		{
			return WedgeDelayCalibration.Calibrate(inputs);
		}

		public IWedgeDelayCalibrationResult Interpolate(IEnumerable<IWedgeDelayCalibrationResult> inputs, IReadOnlyList<uint> contextIds)
		{
			return WedgeDelayCalibration.Interpolate(inputs, contextIds);
		}

		public ICompensationGainResult ComputeCalibration(ICompensationGainInputs inputs)
		{
			return CompensationGain.Calibrate(inputs);
		}

		public ICompensationGainInputs CreateCompensationGainInputs(IPhasedArrayConventionalContextGroup targetContextGroup)
		{
			return new CompensationGainInputs(targetContextGroup);
		}

		public ISensitivityCalibrationInputs CreateSensitivityCalibrationInputs(IPhasedArrayConventionalContextGroup targetContextGroup)
		{
			// Registered so Done disposes it at session end.
			var result = new SensitivityCalibrationInputs(targetContextGroup);
			_disposableResources.Add(result);
			return result;
		}

		public IWedgeDelayCalibrationInputs CreateWedgeDelayCalibrationInputs(IPhasedArrayConventionalContextGroup targetContextGroup)
		{
			var result = new WedgeDelayCalibrationInputs(targetContextGroup);
			_disposableResources.Add(result);
			return result;
		}

		public ITimeCorrectedGainCalibrationSubprocess BeginTimeCorrectedGainCalibration(ITimeCorrectedGainCapabilities caps, IPhasedArrayConventionalContextGroup targetGroup,
				IEnumerable<uint> contextIds, bool isPositionSynchroOnGateI,
				IReadOnlyDictionary<uint, IReadOnlySizingCurve> initialCurves, double specimentAttenuationFactor)
		{
			// Falls back to a dummy scope factory when the device is not a Device.
			var dataPipelineScopeFactory = (_device as Device)?.DataPipelineScopeableFactory ?? new DummyDataPipelineScopeFactory();
			// The capabilities are cast with as, so anything other than
			// TimeCorrectedGainCapabilities is passed on as null.
			return TimeCorrectedGainCalibrationSubprocess.Create((caps as TimeCorrectedGainCapabilities), targetGroup, contextIds, isPositionSynchroOnGateI, initialCurves, specimentAttenuationFactor, dataPipelineScopeFactory);
		}

		#endregion

		/// <summary>
		/// Always valid, and Cancel does nothing because nothing changes until Apply. Apply ignores
		/// the context filter and setCalibrationState and runs the whole clear action.
		/// </summary>
		class ClearCalibrationResult : ICalibrationResult
		{
			private readonly Action _clearAction;
			public ClearCalibrationResult(Action clearAction, IPhasedArrayConventionalContextGroup group)
			{
				_clearAction = clearAction;
				TargetGroup = group;
			}

			public bool IsValid => true;

			public void Cancel()
			{
			}

			public void Apply(IEnumerable<uint> contexts = null, bool setCalibrationState = false)
			{
				_clearAction();
			}

			public IPhasedArrayConventionalContextGroup TargetGroup
			{
				get;
			}
		}
	}
}
