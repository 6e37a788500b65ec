/*
 * Holds the settings of one group of contexts (gain, A-scan window, filter, pulser and
 * beam-formation parameters, alarms and the per-context list) and decides whether two groups hold
 * the same setup. Equals takes the cheap exits first (null, same reference), then compares the
 * contexts, then a long chain of scalar, enum and nested comparisons, and last the fields whose
 * comparison depends on a flag or may be null. Floating-point and A-scan values go through
 * Comparison.AreApproximatelyEqual with a 1e-14 tolerance instead of ==. Every list is compared
 * element by element in its stored order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Alarm;
using BusinessSetupHistory.V1_0R37.Setup.Calibration;
using BusinessSetupHistory.V1_0R37.Setup.Conventional;
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using BusinessSetupHistory.V1_0R37.Setup.FocalLaws;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class ContextGroupSetup : System.IEquatable<ContextGroupSetup>
  {
    public uint ID;
    public double Gain;
    public bool HasAReferenceGain;
    public double ReferenceGain;
    public double SoftGain;
    public long AScanStart;
    public long AScanRange;
    public AscanExtraRangeType AScanExtraRangeType;
    /// <summary>
    /// Equals calls Filter.Equals without a null check, so this field must stay non-null; the
    /// initializer makes sure a new instance already has one.
    /// </summary>
    public FilterSetup Filter = new FilterSetup();
    /// <summary>
    /// Order matters: Equals uses SequenceEqual, so the same contexts stored in a different order
    /// make two groups unequal.
    /// </summary>
    public List<ContextSetup> ContextSetups = new List<ContextSetup>();
    public double WedgeDelay;
    public double SoundVelocity;
    public double PulseWidth;
    public double RejectionLevel;
    public double ReferenceAmplitude;
    public List<AlarmSetup> Alarms = new List<AlarmSetup>();
    public uint AScanPointQuantity;
    public bool IsVideoFilterEnabled;
    public uint AveragingFactor;
    public TransceiverMode TransceiverMode;
    public RectificationType RectificationType;
    public WaveType WaveType;
    public Technology GroupTechnology;
    public uint ConnectorIdentifier;
    public Technology ConnectorTechnology;
    /// <summary>
    /// Each of the five beam-formation setups may be null. Equals treats two nulls as equal and a
    /// null against a non-null as different.
    /// </summary>
    public ConventionalBeamSetup ConventionalBeamSetup;
    public SectorialBeamFormationSetup SectorialBeamSetup;
    public LinearBeamFormationSetup LinearBeamSetup;
    public CompoundBeamFormationSetup CompoundBeamSetup;
    public CustomBeamFormationSetup CustomBeamSetup;
    public BeamFormationType BeamFormationType;
    public PulseWidthType PulseWidthType;
    public uint? AScanSynchronization;
    public CalibrationStateSetup CalibrationState;
    public bool IsAutoNumberOfPoints;


    public InspectionTechnique InspectionTechnique;
    public double SmoothingFilter;
    public SizingType SizingType;
    public ComplianceSetup ComplianceSetup;

    #region IEquatable Members
    public bool Equals(ContextGroupSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Contexts are checked before the long field chain, so a mismatch in any context, or a list
      // of a different length, returns false at once.
      if (!ContextSetups.SequenceEqual(other.ContextSetups))
      {
        return false;
      }

      // The && chain stops at the first field that differs. The long AScanStart and AScanRange
      // values are passed to the same approximate comparison as the doubles.
      var basicPropertiesAreEqual = ID == other.ID &&
                                    Comparison.AreApproximatelyEqual(Gain, other.Gain, 1e-14) &&
                                    Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, 1e-14) &&
                                    Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, 1e-14) &&
                                    Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14) &&
                                    Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, 1e-14) &&
                                    Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, 1e-14) &&
                                    Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude,
                                      1e-14) &&
                                    HasAReferenceGain == other.HasAReferenceGain &&
                                    AScanPointQuantity == other.AScanPointQuantity &&
                                    IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                                    AveragingFactor == other.AveragingFactor &&
                                    TransceiverMode == other.TransceiverMode &&
                                    InspectionTechnique == other.InspectionTechnique &&
                                    RectificationType == other.RectificationType &&
                                    Filter.Equals(other.Filter) &&
                                    WaveType == other.WaveType &&
                                    GroupTechnology == other.GroupTechnology &&
                                    ConnectorIdentifier == other.ConnectorIdentifier &&
                                    BeamFormationType == other.BeamFormationType &&
                                    AScanExtraRangeType == other.AScanExtraRangeType &&
                                    PulseWidthType == other.PulseWidthType &&
                                    (PulseWidthType == PulseWidthType.Auto ||
                                     Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, 1e-14)) &&
                                    AScanSynchronization == other.AScanSynchronization &&
                                    Equals(CalibrationState, other.CalibrationState) &&
                                    Alarms.SequenceEqual(other.Alarms) &&
                                    IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                                    Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, 1e-14) &&
                                    Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, 1e-14) &&
                                    SizingType == other.SizingType;

      if (!basicPropertiesAreEqual)
      {
        return false;
      }

      // HasAReferenceGain must already be equal, so this branch runs only when both groups have a
      // reference gain. When both flags are false, ReferenceGain is ignored, and 3.0 against 7.5
      // still matches.
      if (HasAReferenceGain && other.HasAReferenceGain)
      {
        basicPropertiesAreEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
      }

      // If ComplianceSetup is null, the null-conditional call yields null and the ?? falls back to
      // "other is null too". So null matches only null, and a non-null value uses its own Equals.
      basicPropertiesAreEqual &= ComplianceSetup?.Equals(other.ComplianceSetup) ?? other.ComplianceSetup == null;

      basicPropertiesAreEqual &= ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ?? other.ConventionalBeamSetup == null;
      basicPropertiesAreEqual &= SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ?? other.SectorialBeamSetup == null;
      basicPropertiesAreEqual &= LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup == null;
      basicPropertiesAreEqual &= CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup == null;
      basicPropertiesAreEqual &= CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup == null;

      return basicPropertiesAreEqual;
    }

    public override bool Equals(object other)
    {
      // A non-ContextGroupSetup argument becomes null through the as cast, so Equals returns false
      // for it.
      return Equals(other as ContextGroupSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion
  }
}
