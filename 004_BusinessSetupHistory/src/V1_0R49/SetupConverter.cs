/*
 * Converts V1_0R48 setup objects into their V1_0R49 counterparts. Most members are copied as they
 * are or passed to the automaticConvert handler, which takes the old value, its old type and the
 * new type; the result is cast to the new type. Device conversion builds each context group by
 * hand and passes along the phased array connector and conventional probe assembly lists. These
 * let a conventional beam take its primary offset from a matching probe's wedge. For a total
 * focusing method group, the single previous phase coherence backup is split into an envelope-on
 * backup and an envelope-off backup.
 */
using BusinessSetupHistory.V1_0R49.Setup;
using BusinessSetupHistory.V1_0R49.Setup.Conventional;
using BusinessSetupHistory.V1_0R49.Setup.Enums;
using BusinessSetupHistory.V1_0R49.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using System;
using System.Collections.Generic;
using V1_0R48Setup = BusinessSetupHistory.V1_0R48.Setup;

namespace BusinessSetupHistory.V1_0R49
{
	/// <summary>
	/// Holds no state. Calls resolve to the Convert overload whose parameter types match the
	/// previous-version object, so overloads with the same name never conflict.
	/// </summary>
	internal static class SetupConverter
	{
		/// <summary>
		/// Builds the new data area from the previous one field by field, without using the
		/// handler.
		/// </summary>
		public static DataAreaSetup Convert(V1_0R48Setup.DataAreaSetup setup, AutomaticConvertHandler automaticConvert)
		{
			// Null
			if (setup == null)
			{
				// A missing previous data area stays missing instead of becoming a default object.
				return null;
			}

			// PrimaryOriginRelativeToAsset and SecondaryOriginRelativeToAsset are carried into the
			// renamed PrimaryAxisReference and SecondaryAxisReference. Any member not listed keeps
			// the default value of the new DataAreaSetup.
			return new DataAreaSetup()
			{
				ScanStart = setup.ScanStart,
				ScanEnd = setup.ScanEnd,
				ScanResolution = setup.ScanResolution,
				IndexStart = setup.IndexStart,
				IndexEnd = setup.IndexEnd,
				IndexResolution = setup.IndexResolution,
				IsIndexStartReferencedToZero = setup.IsIndexStartReferencedToZero,
				IsFirstBeamToZeroIndexOffsetActive = setup.IsFirstBeamToZeroIndexOffsetActive,
				PrimaryAxisReference = setup.PrimaryOriginRelativeToAsset,
				SecondaryAxisReference = setup.SecondaryOriginRelativeToAsset,
				PrimaryAxisName = setup.PrimaryAxisName,
				SecondaryAxisName = setup.SecondaryAxisName,
			};
		}

		/// <summary>
		/// Has no null check, so previousDeviceSetup must be non-null. Its PhasedArrayTechnology
		/// and ConventionalTechnology must also be non-null, because their Connectors and
		/// ProbeAssemblies are read directly to convert the context groups.
		/// </summary>
		public static DeviceSetup Convert(V1_0R48Setup.DeviceSetup previousDeviceSetup, AutomaticConvertHandler automaticConvert)
		{
			// The technology and output setups go through the handler as whole objects. The
			// context groups go through the hand-written overload instead, because each
			// conventional beam needs to look up its probe in the old connector and probe assembly
			// lists.
			return new DeviceSetup()
			{
				ConventionalTechnology = (ConventionalTechnologySetup)automaticConvert.Invoke(
					previousDeviceSetup.ConventionalTechnology,
					typeof(V1_0R48Setup.Conventional.ConventionalTechnologySetup),
					typeof(ConventionalTechnologySetup)),
				PhasedArrayTechnology = (Setup.PhasedArray.PhasedArrayTechnologySetup)automaticConvert.Invoke(
					previousDeviceSetup.PhasedArrayTechnology,
					typeof(V1_0R48Setup.PhasedArray.PhasedArrayTechnologySetup),
					typeof(Setup.PhasedArray.PhasedArrayTechnologySetup)),
				FullMatrixCaptureTechnology = (Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)automaticConvert.Invoke(
					previousDeviceSetup.FullMatrixCaptureTechnology,
					typeof(V1_0R48Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup),
					typeof(Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)),
				ContextGroupSetups = Convert(
					previousDeviceSetup.ContextGroupSetups,
					previousDeviceSetup.PhasedArrayTechnology.Connectors,
					previousDeviceSetup.ConventionalTechnology.ProbeAssemblies,
					automaticConvert),
				OutputSetup = (Setup.Outputs.OutputSetup)automaticConvert.Invoke(
					previousDeviceSetup.OutputSetup,
					typeof(V1_0R48Setup.Outputs.OutputSetup),
					typeof(Setup.Outputs.OutputSetup)),
			};
		}

		/// <summary>
		/// Produces one converted group for each previous group, in the same order. An empty input
		/// gives an empty list. The input list itself must be non-null for the foreach to run.
		/// </summary>
		private static System.Collections.Generic.List<ContextGroupSetup> Convert(
			List<V1_0R48Setup.ContextGroupSetup> contextGroupSetups,
			List<V1_0R48Setup.PhasedArray.PhasedArrayConnectorSetup> phasedArrayTechnologySetup,
			List<V1_0R48Setup.Conventional.ConventionalProbeAssemblySetup> conventionalProbeAssembly,
			AutomaticConvertHandler automaticConvert)
		{
			// A new list is always returned, so the result never shares a list instance with the
			// previous setup.
			var converted = new List<ContextGroupSetup>();
			foreach (V1_0R48Setup.ContextGroupSetup contextGroupSetup in contextGroupSetups)
			{
				// Every group receives the same two lookup lists, so each group's search covers
				// all connectors and probe assemblies of the device.
				converted.Add(Convert(contextGroupSetup, phasedArrayTechnologySetup, conventionalProbeAssembly, automaticConvert));
			}
			return converted;
		}

		/// <summary>
		/// Copies scalar members directly and sends enums, nested setups and lists through the
		/// handler. The conventional beam is the only member that gets custom logic.
		/// </summary>
		private static ContextGroupSetup Convert(
			V1_0R48Setup.ContextGroupSetup contextGroupSetup,
			List<V1_0R48Setup.PhasedArray.PhasedArrayConnectorSetup> phasedArrayTechnologySetup,
			List<V1_0R48Setup.Conventional.ConventionalProbeAssemblySetup> conventionalProbeAssembly,
			AutomaticConvertHandler automaticConvert)
		{
			// Each enum is converted by the handler with both enum types and then cast. A previous
			// enum value therefore needs a counterpart that the handler can produce in the new
			// enum type.
			return new ContextGroupSetup()
			{
				AScanExtraRangeType = (AscanExtraRangeType)automaticConvert.Invoke(contextGroupSetup.AScanExtraRangeType,
					typeof(V1_0R48Setup.Enums.AscanExtraRangeType),
					typeof(AscanExtraRangeType)),
				AScanPointQuantity = contextGroupSetup.AScanPointQuantity,
				AScanRange = contextGroupSetup.AScanRange,
				AscanSampleInformation = (AscanSampleInformation)automaticConvert.Invoke(contextGroupSetup.AscanSampleInformation,
					typeof(V1_0R48Setup.AscanSampleInformation),
					typeof(AscanSampleInformation)),
				AScanStart = contextGroupSetup.AScanStart,
				AScanSynchronization = contextGroupSetup.AScanSynchronization,
				AveragingFactor = contextGroupSetup.AveragingFactor,
				BeamFormationType = (BeamFormationType)automaticConvert.Invoke(contextGroupSetup.BeamFormationType,
					typeof(V1_0R48Setup.Enums.BeamFormationType),
					typeof(BeamFormationType)),
				CalibrationState = (Setup.Calibration.CalibrationStateSetup)automaticConvert.Invoke(contextGroupSetup.CalibrationState,
					typeof(V1_0R48Setup.Calibration.CalibrationStateSetup),
					typeof(Setup.Calibration.CalibrationStateSetup)),
				ComplianceSetup = (ComplianceSetup)automaticConvert.Invoke(contextGroupSetup.ComplianceSetup,
					typeof(V1_0R48Setup.ComplianceSetup),
					typeof(ComplianceSetup)),
				CompoundBeamSetup = (CompoundBeamFormationSetup)automaticConvert.Invoke(contextGroupSetup.CompoundBeamSetup,
					typeof(V1_0R48Setup.FocalLaws.CompoundBeamFormationSetup),
					typeof(CompoundBeamFormationSetup)),
				ConnectorIdentifier = contextGroupSetup.ConnectorIdentifier,
				ConnectorTechnology = (Technology)automaticConvert.Invoke(contextGroupSetup.ConnectorTechnology,
					typeof(V1_0R48Setup.Enums.Technology),
					typeof(Technology)),
				ContextSetups = (List<ContextSetup>)automaticConvert.Invoke(contextGroupSetup.ContextSetups,
					typeof(List<V1_0R48Setup.ContextSetup>),
					typeof(List<ContextSetup>)),
				ConventionalBeamSetup = Convert(contextGroupSetup.ConventionalBeamSetup,
					phasedArrayTechnologySetup,
					conventionalProbeAssembly,
					contextGroupSetup.ConnectorIdentifier),
				CustomBeamSetup = (CustomBeamFormationSetup)automaticConvert.Invoke(contextGroupSetup.CustomBeamSetup,
					typeof(V1_0R48Setup.FocalLaws.CustomBeamFormationSetup),
					typeof(CustomBeamFormationSetup)),
				Filter = (FilterSetup)automaticConvert.Invoke(contextGroupSetup.Filter,
					typeof(V1_0R48Setup.FilterSetup),
					typeof(FilterSetup)),
				Gain = contextGroupSetup.Gain,
				GroupTechnology = (Technology)automaticConvert.Invoke(contextGroupSetup.GroupTechnology,
					typeof(V1_0R48Setup.Enums.Technology),
					typeof(Technology)),
				HasAReferenceGain = contextGroupSetup.HasAReferenceGain,
				ID = contextGroupSetup.ID,
				InspectionTechnique = (InspectionTechnique)automaticConvert.Invoke(contextGroupSetup.InspectionTechnique,
					typeof(V1_0R48Setup.Enums.InspectionTechnique),
					typeof(InspectionTechnique)),
				IsVideoFilterEnabled = contextGroupSetup.IsVideoFilterEnabled,
				IsAutoNumberOfPoints = contextGroupSetup.IsAutoNumberOfPoints,
				LinearBeamSetup = (LinearBeamFormationSetup)automaticConvert.Invoke(contextGroupSetup.LinearBeamSetup,
					typeof(V1_0R48Setup.FocalLaws.LinearBeamFormationSetup),
					typeof(LinearBeamFormationSetup)),
				MergedBScanWindow = (MergedBScanWindowSetup)automaticConvert.Invoke(contextGroupSetup.MergedBScanWindow,
					typeof(V1_0R48Setup.MergedBScanWindowSetup),
					typeof(MergedBScanWindowSetup)),
				ProgrammedAScanRange = contextGroupSetup.ProgrammedAScanRange,
				ProgrammedAScanStart = contextGroupSetup.ProgrammedAScanStart,
				PulseWidth = contextGroupSetup.PulseWidth,
				PulseWidthType = (PulseWidthType)automaticConvert.Invoke(contextGroupSetup.PulseWidthType,
					typeof(V1_0R48Setup.Enums.PulseWidthType),
					typeof(PulseWidthType)),
				RectificationType = (RectificationType)automaticConvert.Invoke(contextGroupSetup.RectificationType,
					typeof(V1_0R48Setup.Enums.RectificationType),
					typeof(RectificationType)),
				ReferenceAmplitude = contextGroupSetup.ReferenceAmplitude,
				ReferenceGain = contextGroupSetup.ReferenceGain,
				RejectionLevel = contextGroupSetup.RejectionLevel,
				SectorialBeamSetup = (SectorialBeamFormationSetup)automaticConvert.Invoke(contextGroupSetup.SectorialBeamSetup,
					typeof(V1_0R48Setup.FocalLaws.SectorialBeamFormationSetup),
					typeof(SectorialBeamFormationSetup)),
				SizingType = (SizingType)automaticConvert.Invoke(contextGroupSetup.SizingType,
					typeof(V1_0R48Setup.Enums.SizingType),
					typeof(SizingType)),
				SmoothingFilter = contextGroupSetup.SmoothingFilter,
				SoftGain = contextGroupSetup.SoftGain,
				SoundVelocity = contextGroupSetup.SoundVelocity,
				TransceiverMode = (TransceiverMode)automaticConvert.Invoke(contextGroupSetup.TransceiverMode,
					typeof(V1_0R48Setup.Enums.TransceiverMode),
					typeof(TransceiverMode)),
				WaveType = (WaveType)automaticConvert.Invoke(contextGroupSetup.WaveType,
					typeof(V1_0R48Setup.Enums.WaveType),
					typeof(WaveType)),
				WedgeDelay = contextGroupSetup.WedgeDelay,
			};
		}

		/// <summary>
		/// Picks the primary offset in a fixed order, and the first match wins. It searches first
		/// the conventional probe assemblies under each phased array connector, then the device's
		/// conventional probe assemblies, and finally falls back to the beam's own PrimaryOffset.
		/// Example: with connectorIdentifier 2, a probe with Identifier 2 under a phased array
		/// connector whose wedge primary offset is 5 gives PrimaryOffset 5. This holds even if the
		/// conventional list also contains a probe with Identifier 2 and offset 7.
		/// </summary>
		private static ConventionalBeamSetup Convert(
			V1_0R48Setup.Conventional.ConventionalBeamSetup setup,
			List<V1_0R48Setup.PhasedArray.PhasedArrayConnectorSetup> phasedArrayTechnologySetup,
			List<V1_0R48Setup.Conventional.ConventionalProbeAssemblySetup> conventionalProbeAssembly,
			UInt32 connectorIdentifier)
		{
			// Null
			if (setup == null)
			{
				// A group without a conventional beam keeps none, and no probe lookup is done.
				return null;
			}

			// Both lookup lists must be non-null, because they are enumerated without a check.
			foreach (var item in phasedArrayTechnologySetup)
			{
				foreach (var probe in item.ConventionalProbeAssemblySetups)
				{
					// A probe matches only when its Identifier equals the group's
					// ConnectorIdentifier and it has a ProbePulser. A matching identifier on a
					// probe without a pulser is skipped, and the search continues.
					if (probe.Identifier == connectorIdentifier && probe.ProbePulser != null)
					{
						// Reads Wedge.Offset.Primary without checks, so a probe that has a pulser
						// must also have a wedge and a wedge offset.
						return Convert(setup.RefractedAngle, probe.ProbePulser.Wedge.Offset.Primary, setup.SecondaryOffset);
					}
				}
			}

			// Reached only when no phased array connector holds a matching probe with a pulser. If
			// this list has no match either, the previous beam's stored PrimaryOffset is used.
			foreach (var item in conventionalProbeAssembly)
			{
				if (item.Identifier == connectorIdentifier && item.ProbePulser != null)
				{
					// Returns at the first matching assembly, so later assemblies with the same
					// identifier are ignored.
					return Convert(setup.RefractedAngle, item.ProbePulser.Wedge.Offset.Primary, setup.SecondaryOffset);
				}
			}

			// Previous version 
			return Convert(setup.RefractedAngle, setup.PrimaryOffset, setup.SecondaryOffset);
		}

		/// <summary>
		/// RefractedAngle and SecondaryOffset always come from the previous beam. Only the primary
		/// offset depends on which lookup succeeded.
		/// </summary>
		private static ConventionalBeamSetup Convert(double refractedAngle, double primaryOffset, double secondaryOffset)
		{
			return new ConventionalBeamSetup()
			{
				RefractedAngle = refractedAngle,
				PrimaryOffset = primaryOffset,
				SecondaryOffset = secondaryOffset
			};
		}

		/// <summary>
		/// A null previous group gives null. Otherwise every member is carried over, and the phase
		/// coherence backup is expanded into two backups.
		/// </summary>
		public static TotalFocusingMethodContextGroupSetups Convert(V1_0R48Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup, AutomaticConvertHandler automaticConvert)
		{
			if (setup == null)
			{
				return null;
			}

			// Identifiers, apertures and gain values are copied as they are. Lists of enums and
			// lists of setups are converted by the handler as whole lists, using the generic list
			// types of both versions.
			return new TotalFocusingMethodContextGroupSetups()
			{
				Identifier = setup.Identifier,
				IndexOffset = setup.IndexOffset,
				ContextSetups = (List<TotalFocusingMethodContextSetup>)automaticConvert.Invoke(setup.ContextSetups,
					typeof(List<V1_0R48Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>),
					typeof(List<TotalFocusingMethodContextSetup>)),
				ComputationZoneSetup = (TotalFocusingMethodComputationZoneSetup)automaticConvert.Invoke(setup.ComputationZoneSetup,
					typeof(V1_0R48Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup),
					typeof(TotalFocusingMethodComputationZoneSetup)),
				FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier,
				FirstPulser = setup.FirstPulser,
				PulserAperture = setup.PulserAperture,
				FirstReceiver = setup.FirstReceiver,
				ReceiverAperture = setup.ReceiverAperture,
				RectificationType = (RectificationType)automaticConvert.Invoke(setup.RectificationType,
					typeof(V1_0R48Setup.Enums.RectificationType),
					typeof(RectificationType)),
				WaveTypesInTransmission = (List<WaveType>)automaticConvert.Invoke(setup.WaveTypesInTransmission,
					typeof(List<V1_0R48Setup.Enums.WaveType>),
					typeof(List<WaveType>)),
				WaveTypesInReception = (List<WaveType>)automaticConvert.Invoke(setup.WaveTypesInReception,
					typeof(List<V1_0R48Setup.Enums.WaveType>),
					typeof(List<WaveType>)),
				InspectionTechnique = (Setup.Enums.TotalFocusingMethodInspectionTechnique)automaticConvert.Invoke(setup.InspectionTechnique,
					typeof(V1_0R48Setup.Enums.TotalFocusingMethodInspectionTechnique),
					typeof(Setup.Enums.TotalFocusingMethodInspectionTechnique)),
				Gain = setup.Gain,
				HasAReferenceGain = setup.HasAReferenceGain,
				ReferenceGain = setup.ReferenceGain,
				SoftGain = setup.SoftGain,
				SoundVelocities = (List<SoundVelocitySetup>)automaticConvert.Invoke(setup.SoundVelocities,
					typeof(List<V1_0R48Setup.SoundVelocitySetup>),
					typeof(List<SoundVelocitySetup>)),
				ScattererAngle = setup.ScattererAngle,
				IsScattererDirectional = setup.IsScattererDirectional,
				ComplianceSetup = (ComplianceSetup)automaticConvert.Invoke(setup.ComplianceSetup,
					typeof(V1_0R48Setup.ComplianceSetup),
					typeof(ComplianceSetup)),
				ReferenceAmplitude = setup.ReferenceAmplitude,
				IsTcgCalibrated = setup.IsTcgCalibrated,
				UncalibratedArea = (UncalibratedAreaSetup)automaticConvert.Invoke(setup.UncalibratedArea,
					typeof(V1_0R48Setup.TotalFocusingMethod.UncalibratedAreaSetup),
					typeof(UncalibratedAreaSetup)),
				GateSetups = (List<BoxGateSetup>)automaticConvert.Invoke(setup.GateSetups,
					typeof(List<V1_0R48Setup.TotalFocusingMethod.BoxGateSetup>),
					typeof(List<BoxGateSetup>)),
				DataSource = (Setup.Enums.TfmDataSource)automaticConvert.Invoke(setup.DataSource,
					typeof(V1_0R48Setup.Enums.TfmDataSource),
					typeof(Setup.Enums.TfmDataSource)),
				TfmMode = (Setup.Enums.TfmMode)automaticConvert.Invoke(setup.TfmMode,
					typeof(V1_0R48Setup.Enums.TfmMode),
					typeof(Setup.Enums.TfmMode)),
				IsEnvelopeEnabled = setup.IsEnvelopeEnabled,
				PhaseCoherenceBackupEnvelopeOn = ConvertPhaseCoherenceBackup(setup, automaticConvert, isEnvelopeEnabled: true),
				PhaseCoherenceBackupEnvelopeOff = ConvertPhaseCoherenceBackup(setup, automaticConvert, isEnvelopeEnabled: false),
				VsaFiringLaw = (VsaFiringLawSetup)automaticConvert.Invoke(setup.VsaFiringLaw,
					typeof(V1_0R48Setup.TotalFocusingMethod.VsaFiringLawSetup),
					typeof(VsaFiringLawSetup)),
				VsaLaws = (List<VsaLawSetup>)automaticConvert.Invoke(setup.VsaLaws,
					typeof(List<V1_0R48Setup.TotalFocusingMethod.VsaLawSetup>),
					typeof(List<VsaLawSetup>)),
				WhiteNoiseFilterQuantile = setup.WhiteNoiseFilterQuantile,
				WhiteNoiseFilterThreshold = setup.WhiteNoiseFilterThreshold,
				WhiteNoiseFilterEnabled = setup.WhiteNoiseFilterEnabled,
				UseMaterialAttenuationCoefficientsForAim = setup.UseMaterialAttenuationCoefficientsForAim,
			};
		}

		/// <summary>
		/// The previous version keeps one phase coherence backup together with the envelope state
		/// it was saved for, while the new version keeps one backup per envelope state. The backup
		/// that matches the saved state keeps its TCG flag and sizing curves, and the other one
		/// starts uncalibrated with no curves. Example: if the previous backup has
		/// IsEnvelopeEnabled true, PhaseCoherenceBackupEnvelopeOn receives its data, and
		/// PhaseCoherenceBackupEnvelopeOff gets false and an empty list. PhaseCoherenceBackup must
		/// be non-null.
		/// </summary>
		private static PhaseCoherenceConfigurationBackupSetup ConvertPhaseCoherenceBackup(V1_0R48Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups previousSetup, AutomaticConvertHandler automaticConvert, bool isEnvelopeEnabled)
		{
			// The uncalibrated area is converted before the branch, so the matching backup and the
			// non-matching backup both receive it.
			var uncalibratedArea = (UncalibratedAreaSetup)automaticConvert.Invoke(previousSetup.PhaseCoherenceBackup.UncalibratedArea,
								typeof(V1_0R48Setup.TotalFocusingMethod.UncalibratedAreaSetup),
								typeof(UncalibratedAreaSetup));

			// Compares the saved envelope state with the state this call is building for, which is
			// true for the envelope-on backup and false for the envelope-off backup.
			if (previousSetup.PhaseCoherenceBackup.IsEnvelopeEnabled == isEnvelopeEnabled)
			{
				// Keeps the calibration state that was actually saved for this envelope state.
				return new PhaseCoherenceConfigurationBackupSetup()
				{
					IsTcgCalibrated = previousSetup.PhaseCoherenceBackup.IsTcgCalibrated,
					UncalibratedArea = uncalibratedArea,
					SizingCurveSetups = (List<SizingCurveSetup>)automaticConvert.Invoke(previousSetup.PhaseCoherenceBackup.SizingCurveSetups,
									typeof(List<V1_0R48Setup.SizingCurveSetup>),
									typeof(List<SizingCurveSetup>)),
				};
			}
			else
			{
				// Sets IsTcgCalibrated to false and uses an empty sizing curve list, because the
				// previous version holds no calibration data for this envelope state.
				return new PhaseCoherenceConfigurationBackupSetup()
				{
					IsTcgCalibrated = false,
					UncalibratedArea = uncalibratedArea,
					SizingCurveSetups = new List<SizingCurveSetup>(),
				};
			}
		}
	}
}
