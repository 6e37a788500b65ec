/*
 * Converts an R33 context group and an R33 calibration state into their R34 counterparts. Plain
 * numeric and flag fields are copied as they are. Enums, nested setups and lists go to the
 * automaticConvert callback along with their source and target types, and the object it returns is
 * cast to the R34 type. SizingType is not read from the source; it is derived from the converted
 * group technology. The calibration state gets IsDacCalibrated set to false, and both Convert
 * overloads map a null input to null.
 */
using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R34.Setup;
using BusinessSetupHistory.V1_0R34.Setup.Calibration;
using BusinessSetupHistory.V1_0R34.Setup.Enums;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R34
{
  /// <summary>
  /// Stateless: each call depends only on its arguments and on the callback.
  /// </summary>
  internal static class SetupConverter
  {
    /// <summary>
    /// Needs a callback that takes (value, source type, target type) and returns an object of the
    /// target type; a boxed value of any other type makes the casts below throw
    /// InvalidCastException.
    /// </summary>
    public static ContextGroupSetup Convert(V1_0R33.Setup.ContextGroupSetup setup, AutomaticConvertHandler automaticConvert)
    {
      // A null source group converts to null, not to an empty R34 group.
      if (setup == null)
      {
        return null;
      }
      // The technology is converted once and then reused, both as GroupTechnology and as the input
      // to GetDefaultSizingType.
      var ultrasoundTechnology = (Technology)automaticConvert(setup.GroupTechnology, typeof(V1_0R33.Setup.Enums.Technology), typeof(Technology));
      // Filter, ContextSetups and Alarms replace the instances the R34 field initializers create,
      // so whatever the callback returns for them, null included, is what ends up in the group;
      // AScanSynchronization is copied as a nullable and keeps a null.
      var newSetup = new ContextGroupSetup
      { 
        ID = setup.ID,
        Gain = setup.Gain,
        HasAReferenceGain = setup.HasAReferenceGain,
        ReferenceGain = setup.ReferenceGain,
        SoftGain = setup.SoftGain,
        AScanStart = setup.AScanStart,
        AScanRange = setup.AScanRange,
        AScanExtraRangeType = (AscanExtraRangeType)automaticConvert(setup.AScanExtraRangeType, typeof(V1_0R33.Setup.Enums.AscanExtraRangeType), typeof(AscanExtraRangeType)),
        WedgeDelay = setup.WedgeDelay,
        SoundVelocity = setup.SoundVelocity,
        PulseWidth = setup.PulseWidth,
        RejectionLevel = setup.RejectionLevel,
        ReferenceAmplitude = setup.ReferenceAmplitude,
        AScanPointQuantity = setup.AScanPointQuantity,
        IsVideoFilterEnabled = setup.IsVideoFilterEnabled, 
        AveragingFactor = setup.AveragingFactor,
        TransceiverMode = (TransceiverMode)automaticConvert(setup.TransceiverMode, typeof(V1_0R33.Setup.Enums.TransceiverMode), typeof(TransceiverMode)),
        RectificationType = (RectificationType)automaticConvert(setup.RectificationType, typeof(V1_0R33.Setup.Enums.RectificationType), typeof(RectificationType)),
        Filter = (FilterSetup)automaticConvert(setup.Filter, typeof(V1_0R33.Setup.FilterSetup), typeof(FilterSetup)),
        WaveType = (WaveType)automaticConvert(setup.WaveType, typeof(V1_0R33.Setup.Enums.WaveType), typeof(WaveType)),
        GroupTechnology = ultrasoundTechnology, 
        ConnectorIdentifier = setup.ConnectorIdentifier,
        ConnectorTechnology = (Technology)automaticConvert(setup.ConnectorTechnology, typeof(V1_0R33.Setup.Enums.Technology), typeof(Technology)),
        ContextSetups = (List<ContextSetup>)automaticConvert(setup.ContextSetups, typeof(List<V1_0R33.Setup.ContextSetup>), typeof(List<ContextSetup>)),
        ConventionalBeamSetup = (V1_0R34.Setup.Conventional.ConventionalBeamSetup)automaticConvert(setup.ConventionalBeamSetup, typeof(V1_0R33.Setup.Conventional.ConventionalBeamSetup), typeof(V1_0R34.Setup.Conventional.ConventionalBeamSetup)),
        SectorialBeamSetup = (V1_0R34.Setup.FocalLaws.SectorialBeamFormationSetup)automaticConvert(setup.SectorialBeamSetup, typeof(V1_0R33.Setup.FocalLaws.SectorialBeamFormationSetup), typeof(V1_0R34.Setup.FocalLaws.SectorialBeamFormationSetup)),
        LinearBeamSetup = (V1_0R34.Setup.FocalLaws.LinearBeamFormationSetup)automaticConvert(setup.LinearBeamSetup, typeof(V1_0R33.Setup.FocalLaws.LinearBeamFormationSetup), typeof(V1_0R34.Setup.FocalLaws.LinearBeamFormationSetup)),
        CompoundBeamSetup = (V1_0R34.Setup.FocalLaws.CompoundBeamFormationSetup)automaticConvert(setup.CompoundBeamSetup, typeof(V1_0R33.Setup.FocalLaws.CompoundBeamFormationSetup), typeof(V1_0R34.Setup.FocalLaws.CompoundBeamFormationSetup)),
        BeamFormationType = (BeamFormationType)automaticConvert(setup.BeamFormationType, typeof(V1_0R33.Setup.Enums.BeamFormationType), typeof(BeamFormationType)),
        PulseWidthType = (PulseWidthType)automaticConvert(setup.PulseWidthType, typeof(V1_0R33.Setup.Enums.PulseWidthType), typeof(PulseWidthType)),
        AScanSynchronization = setup.AScanSynchronization,
        CalibrationState = (CalibrationStateSetup)automaticConvert(setup.CalibrationState, typeof(V1_0R33.Setup.Calibration.CalibrationStateSetup), typeof(CalibrationStateSetup)),
        Alarms = (List<V1_0R34.Setup.Alarm.AlarmSetup>)automaticConvert(setup.Alarms, typeof(List<V1_0R33.Setup.Alarm.AlarmSetup>), typeof(List<V1_0R34.Setup.Alarm.AlarmSetup>)),
        IsAutoNumberOfPoints = setup.IsAutoNumberOfPoints,
        InspectionTechnique = (InspectionTechnique)automaticConvert(setup.InspectionTechnique, typeof(V1_0R33.Setup.Enums.InspectionTechnique), typeof(InspectionTechnique)),
        SmoothingFilter = setup.SmoothingFilter,
        SizingType = GetDefaultSizingType(ultrasoundTechnology)
      };

      return newSetup;
    }

    /// <summary>
    /// Copies the five calibration sub-setups through the callback and reads no DAC state from the
    /// source: IsDacCalibrated is always false on the result.
    /// </summary>
    public static CalibrationStateSetup Convert(V1_0R33.Setup.Calibration.CalibrationStateSetup setup, AutomaticConvertHandler automaticConvert)
    {
      if (setup == null)
      {
        return null;
      }

      var newSetup = new CalibrationStateSetup
                       {
                         VelocityCalibration = (V1_0R34.Setup.Calibration.VelocityCalibrationSetup)automaticConvert(setup.VelocityCalibration, typeof(V1_0R33.Setup.Calibration.VelocityCalibrationSetup), typeof(V1_0R34.Setup.Calibration.VelocityCalibrationSetup)),
                         WedgeDelayCalibration = (V1_0R34.Setup.Calibration.WedgeDelayCalibrationSetup)automaticConvert(setup.WedgeDelayCalibration, typeof(V1_0R33.Setup.Calibration.WedgeDelayCalibrationSetup), typeof(V1_0R34.Setup.Calibration.WedgeDelayCalibrationSetup)),
                         SensitivityCalibration = (V1_0R34.Setup.Calibration.SensitivityCalibrationSetup)automaticConvert(setup.SensitivityCalibration, typeof(V1_0R33.Setup.Calibration.SensitivityCalibrationSetup), typeof(V1_0R34.Setup.Calibration.SensitivityCalibrationSetup)),
                         TimeCorrectedGainCalibration = (V1_0R34.Setup.Calibration.TimeCorrectedGainCalibrationSetup)automaticConvert(setup.TimeCorrectedGainCalibration, typeof(V1_0R33.Setup.Calibration.TimeCorrectedGainCalibrationSetup), typeof(V1_0R34.Setup.Calibration.TimeCorrectedGainCalibrationSetup)),
                         TofdWedgeDelayCalibration = (V1_0R34.Setup.Calibration.TofdWedgeDelayCalibrationSetup)automaticConvert(setup.TofdWedgeDelayCalibration, typeof(V1_0R33.Setup.Calibration.TofdWedgeDelayCalibrationSetup), typeof(V1_0R34.Setup.Calibration.TofdWedgeDelayCalibrationSetup)),
                         IsDacCalibrated = false
                       };

      return newSetup;
    }

    /// <summary>
    /// Example: FullMatrixCaptureUltrasound gives SizingType.None; any other technology value gives
    /// SizingType.TimeCorrectedGain.
    /// </summary>
    private static SizingType GetDefaultSizingType(Technology groupTechnology)
    {
      // For TFM there is no sizing curve by default
      return groupTechnology == Technology.FullMatrixCaptureUltrasound ? 
        SizingType.None : SizingType.TimeCorrectedGain;
    }
  }
}
