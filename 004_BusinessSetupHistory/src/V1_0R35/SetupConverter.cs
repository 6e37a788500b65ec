/*
 * Converts setups from the V1_0R34 namespace into the V1_0R35 types. Each Convert overload returns
 * null for a null source and otherwise builds a new target object. Some fields are assigned
 * directly. Each of the others is passed to the caller's automaticConvert delegate together with
 * its source and target types, and the result is cast back. ComplianceSetup is not read from the
 * source and gets a fixed default instead.
 */
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R35.Setup.Alarm;
using BusinessSetupHistory.V1_0R35.Setup.TotalFocusingMethod;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using BusinessSetupHistory.V1_0R35.Setup;
using BusinessSetupHistory.V1_0R35.Setup.Calibration;
using BusinessSetupHistory.V1_0R35.Setup.Conventional;
using BusinessSetupHistory.V1_0R35.Setup.Enums;
using BusinessSetupHistory.V1_0R35.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R35
{
    /// <summary>
    /// Static and stateless: each call depends only on its arguments and the delegate it is given.
    /// </summary>
    internal static class SetupConverter
    {

/// <summary>
/// Maps a total focusing method group to the new type. Nested lists, the computation zone and the
/// enums go through automaticConvert, while identifiers, gains, Pulsers, Receivers and
/// TCGAIMGainMap are assigned directly.
/// </summary>
public static TotalFocusingMethodContextGroupSetups Convert(V1_0R34.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup, AutomaticConvertHandler automaticConvert)
		{
            // A null source yields null rather than an empty group, so callers converting optional
            // members get null back.
            if (setup == null)
            {
                return null;
            }
            // Each automaticConvert call gets the value with its exact source and target types,
            // including the List<> wrappers, and the returned object is cast to the field's type.
            // ComplianceSetup is built here, not copied: each converted group gets a new one with
            // family Custom, a Straight curve and a single offset of 0.0. It is created per call,
            // so converted groups never share the list.
            return new TotalFocusingMethodContextGroupSetups
            {
                Identifier = setup.Identifier, IndexOffset = setup.IndexOffset, ContextSetups = (List<TotalFocusingMethodContextSetup>)automaticConvert(setup.ContextSetups, typeof(List<V1_0R34.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>), typeof(List<TotalFocusingMethodContextSetup>)), ComputationZoneSetup = (TotalFocusingMethodComputationZoneSetup)automaticConvert(setup.ComputationZoneSetup, typeof(V1_0R34.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup), typeof(TotalFocusingMethodComputationZoneSetup)), FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier, Pulsers = setup.Pulsers, Receivers = setup.Receivers, RectificationType = (RectificationType)automaticConvert(setup.RectificationType, typeof(V1_0R34.Setup.Enums.RectificationType), typeof(RectificationType)), WaveTypesInTransmission = (List<Setup.Enums.WaveType>)automaticConvert(setup.WaveTypesInTransmission, typeof(List<V1_0R34.Setup.Enums.WaveType>), typeof(List<Setup.Enums.WaveType>)), WaveTypesInReception = (List<Setup.Enums.WaveType>)automaticConvert(setup.WaveTypesInReception, typeof(List<V1_0R34.Setup.Enums.WaveType>), typeof(List<Setup.Enums.WaveType>)), InspectionTechnique = (TotalFocusingMethodInspectionTechnique)automaticConvert(setup.InspectionTechnique, typeof(V1_0R34.Setup.Enums.TotalFocusingMethodInspectionTechnique), typeof(TotalFocusingMethodInspectionTechnique)), Gain = setup.Gain, HasAReferenceGain = setup.HasAReferenceGain, ReferenceGain = setup.ReferenceGain, SoftGain = setup.SoftGain, SoundVelocities = (List<SoundVelocitySetup>)automaticConvert(setup.SoundVelocities, typeof(List<V1_0R34.Setup.SoundVelocitySetup>), typeof(List<SoundVelocitySetup>)), ScattererAngle = setup.ScattererAngle, IsScattererDirectional = setup.IsScattererDirectional, TCGAIMEnabled = setup.TCGAIMEnabled, TCGAIMGainMap = setup.TCGAIMGainMap, ComplianceSetup = new ComplianceSetup { CurveFamily = CurveFamilyType.Custom, CurveType = Setup.Enums.CurveType.Straight, Offsets = new List<double> { 0.0 } }
            }
            ;
		}

/// <summary>
/// Maps a context group. Scalar settings and the nullable AScanSynchronization are copied, while
/// enums, the filter, contexts, the four beam setups, calibration state and alarms go through
/// automaticConvert.
/// </summary>
public static ContextGroupSetup Convert(V1_0R34.Setup.ContextGroupSetup setup, AutomaticConvertHandler automaticConvert)
		{
            // A null source yields null, as in the overload above.
            if (setup == null)
            {
                return null;
            }
            // Each beam field is converted on its own, so whichever beam setups the source has
            // set, including none, carry over as the delegate returns them. The default
            // ComplianceSetup with offsets [0.0] makes two converted groups equal on compliance,
            // since ComplianceSetup.Equals checks the count, both enums and each offset.
            return new ContextGroupSetup
            {
                ID = setup.ID, Gain = setup.Gain, HasAReferenceGain = setup.HasAReferenceGain, ReferenceGain = setup.ReferenceGain, SoftGain = setup.SoftGain, AScanStart = setup.AScanStart, AScanRange = setup.AScanRange, AScanExtraRangeType = (AscanExtraRangeType)automaticConvert(setup.AScanExtraRangeType, typeof(V1_0R34.Setup.Enums.AscanExtraRangeType), typeof(AscanExtraRangeType)), WedgeDelay = setup.WedgeDelay, SoundVelocity = setup.SoundVelocity, PulseWidth = setup.PulseWidth, RejectionLevel = setup.RejectionLevel, ReferenceAmplitude = setup.ReferenceAmplitude, AScanPointQuantity = setup.AScanPointQuantity, IsVideoFilterEnabled = setup.IsVideoFilterEnabled, AveragingFactor = setup.AveragingFactor, TransceiverMode = (TransceiverMode)automaticConvert(setup.TransceiverMode, typeof(V1_0R34.Setup.Enums.TransceiverMode), typeof(TransceiverMode)), RectificationType = (RectificationType)automaticConvert(setup.RectificationType, typeof(V1_0R34.Setup.Enums.RectificationType), typeof(RectificationType)), Filter = (FilterSetup)automaticConvert(setup.Filter, typeof(V1_0R34.Setup.FilterSetup), typeof(FilterSetup)), WaveType = (Setup.Enums.WaveType)automaticConvert(setup.WaveType, typeof(V1_0R34.Setup.Enums.WaveType), typeof(Setup.Enums.WaveType)), GroupTechnology = (Technology)automaticConvert(setup.GroupTechnology, typeof(V1_0R34.Setup.Enums.Technology), typeof(Technology)), ConnectorIdentifier = setup.ConnectorIdentifier, ConnectorTechnology = (Technology)automaticConvert(setup.ConnectorTechnology, typeof(V1_0R34.Setup.Enums.Technology), typeof(Technology)), ContextSetups = (List<ContextSetup>)automaticConvert(setup.ContextSetups, typeof(List<V1_0R34.Setup.ContextSetup>), typeof(List<ContextSetup>)), ConventionalBeamSetup = (ConventionalBeamSetup)automaticConvert(setup.ConventionalBeamSetup, typeof(V1_0R34.Setup.Conventional.ConventionalBeamSetup), typeof(ConventionalBeamSetup)), SectorialBeamSetup = (SectorialBeamFormationSetup)automaticConvert(setup.SectorialBeamSetup, typeof(V1_0R34.Setup.FocalLaws.SectorialBeamFormationSetup), typeof(SectorialBeamFormationSetup)), LinearBeamSetup = (LinearBeamFormationSetup)automaticConvert(setup.LinearBeamSetup, typeof(V1_0R34.Setup.FocalLaws.LinearBeamFormationSetup), typeof(LinearBeamFormationSetup)), CompoundBeamSetup = (CompoundBeamFormationSetup)automaticConvert(setup.CompoundBeamSetup, typeof(V1_0R34.Setup.FocalLaws.CompoundBeamFormationSetup), typeof(CompoundBeamFormationSetup)), BeamFormationType = (BeamFormationType)automaticConvert(setup.BeamFormationType, typeof(V1_0R34.Setup.Enums.BeamFormationType), typeof(BeamFormationType)), PulseWidthType = (PulseWidthType)automaticConvert(setup.PulseWidthType, typeof(V1_0R34.Setup.Enums.PulseWidthType), typeof(PulseWidthType)), AScanSynchronization = setup.AScanSynchronization, CalibrationState = (CalibrationStateSetup)automaticConvert(setup.CalibrationState, typeof(V1_0R34.Setup.Calibration.CalibrationStateSetup), typeof(CalibrationStateSetup)), Alarms = (List<AlarmSetup>)automaticConvert(setup.Alarms, typeof(List<V1_0R34.Setup.Alarm.AlarmSetup>), typeof(List<AlarmSetup>)), IsAutoNumberOfPoints = setup.IsAutoNumberOfPoints, InspectionTechnique = (InspectionTechnique)automaticConvert(setup.InspectionTechnique, typeof(V1_0R34.Setup.Enums.InspectionTechnique), typeof(InspectionTechnique)), SmoothingFilter = setup.SmoothingFilter, SizingType = (SizingType)automaticConvert(setup.SizingType, typeof(V1_0R34.Setup.Enums.SizingType), typeof(SizingType)), ComplianceSetup = new ComplianceSetup { CurveFamily = CurveFamilyType.Custom, CurveType = Setup.Enums.CurveType.Straight, Offsets = new List<double> { 0.0 } }
            }
            ;
		}
	}
}
