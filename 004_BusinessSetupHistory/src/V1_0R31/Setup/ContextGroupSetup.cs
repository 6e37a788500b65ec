/*
 * Holds the settings of one acquisition group: gains, A-scan window, pulse and filter parameters,
 * one kind of beam formation, its contexts and its alarms. Equality first compares the context
 * list in order, then folds every scalar and nested setup into one result. It adds the reference
 * gain only when both sides carry one and finally checks the beam setups by kind. Two groups with
 * different IDs never compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Alarm;
using BusinessSetupHistory.V1_0R31.Setup.Calibration;
using BusinessSetupHistory.V1_0R31.Setup.Conventional;
using BusinessSetupHistory.V1_0R31.Setup.Enums;
using BusinessSetupHistory.V1_0R31.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R31.Setup
{
  [Serializable]
  public class ContextGroupSetup : IEquatable<ContextGroupSetup>
  {
    public uint ID;
    public double Gain;
    public bool HasAReferenceGain;
    public double ReferenceGain;
    public double SoftGain;
    public long AScanStart;
    public long AScanRange;
    public AscanExtraRangeType AScanExtraRangeType;
    public double WedgeDelay;
    public double SoundVelocity;
    public double PulseWidth;
    public double RejectionLevel;
    public double ReferenceAmplitude;
    public uint AScanPointQuantity;
    public bool IsVideoFilterEnabled;
    public uint AveragingFactor;
    public TransceiverMode TransceiverMode;
    public RectificationType RectificationType;
    public WaveType WaveType;
    public Technology GroupTechnology;
    public uint ConnectorIdentifier;
    public Technology ConnectorTechnology;
    public ConventionalBeamSetup ConventionalBeamSetup;
    public SectorialBeamFormationSetup SectorialBeamSetup;
    public LinearBeamFormationSetup LinearBeamSetup;
    public CompoundBeamFormationSetup CompoundBeamSetup;
    public BeamFormationType BeamFormationType;
    public PulseWidthType PulseWidthType;
    /// <summary>
    /// Nullable, so == treats two nulls as equal and null against any value, including 0, as
    /// different.
    /// </summary>
    public uint? AScanSynchronization;
    /// <summary>
    /// Compared through static object.Equals, so two null states match and a null on one side gives
    /// false.
    /// </summary>
    public CalibrationStateSetup CalibrationState;
    public bool IsAutoNumberOfPoints;
    public InspectionTechnique InspectionTechnique;
    public double SmoothingFilter; //in MHz
    /// <summary>
    /// Initialized here so the Filter.Equals call in Equals has an instance on a newly built group.
    /// </summary>
    public FilterSetup Filter = new FilterSetup();
    public List<ContextSetup> ContextSetups = new List<ContextSetup>();
    public List<AlarmSetup> Alarms = new List<AlarmSetup>();

    #region Comparison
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
      
      // Contexts are checked first and in list order, so [C1, C2] and [C2, C1] differ. A mismatch
      // returns before any other field is read.
      if (!ContextSetups.SequenceEqual(other.ContextSetups))
      {
        return false;
      }

      // AScanStart and AScanRange are longs widened to double for the tolerance check. PulseWidth
      // is ignored when both pulse width types are Auto. Alarms are compared in full and in list
      // order, so [A, B] equals neither [A] nor [B].
      var result =
        ID == other.ID &&
        Comparison.AreApproximatelyEqual(Gain, other.Gain, Comparison.DoublePrecision) &&
        Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, Comparison.DoublePrecision) &&
        Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, Comparison.DoublePrecision) &&
        Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, Comparison.DoublePrecision) &&
        Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, Comparison.DoublePrecision) &&
        Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, Comparison.DoublePrecision) &&
        Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, Comparison.DoublePrecision) &&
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
        (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, Comparison.DoublePrecision)) &&
        AScanSynchronization == other.AScanSynchronization &&
        Equals(CalibrationState, other.CalibrationState) &&
        Alarms.SequenceEqual(other.Alarms) &&
        IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
        Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, Comparison.DoublePrecision) &&
        Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, Comparison.DoublePrecision);

      // ReferenceGain stays out of the main expression. HasAReferenceGain is already required to
      // match, so the gain is compared only when both flags are true. Example: both flags false,
      // reference gains 3 and 7, everything else equal gives true.
      if (HasAReferenceGain && other.HasAReferenceGain)
      {
        result &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, Comparison.DoublePrecision);
      }

      // The first non-null beam setup of this group picks the branch, tried in the order
      // conventional, sectorial, linear, compound. That kind is compared with the other group's
      // field of the same kind, and this group's three remaining beam fields must be null.
      if (ConventionalBeamSetup != null)
      {
        result &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
        // &= keeps any earlier false, so a group holding two beam kinds at once, say conventional
        // and linear, never equals anything.
        result &= SectorialBeamSetup == null &&
                  LinearBeamSetup == null &&
                  CompoundBeamSetup == null;
      }
      else if (SectorialBeamSetup != null)
      {
        result &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
        result &= ConventionalBeamSetup == null &&
                  LinearBeamSetup == null &&
                  CompoundBeamSetup == null;
      }
      else if (LinearBeamSetup != null)
      {
        result &= LinearBeamSetup.Equals(other.LinearBeamSetup);
        result &= ConventionalBeamSetup == null &&
                  SectorialBeamSetup == null &&
                  CompoundBeamSetup == null;
      }
      else if (CompoundBeamSetup != null)
      {
        result &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
        result &= ConventionalBeamSetup == null &&
                  SectorialBeamSetup == null &&
                  LinearBeamSetup == null;
      }
      else
      {
        // A group with no beam setup equals only a group that also has no beam setup.
        result &= other.ConventionalBeamSetup == null &&
                  other.SectorialBeamSetup == null &&
                  other.LinearBeamSetup == null &&
                  other.CompoundBeamSetup == null;
      }

      return result;
    }

    public override bool Equals(object other)
    {
      // The as-cast yields null for any other type, which Equals then reports as false.
      return Equals(other as ContextGroupSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    } 
    #endregion Comparison
  }
}
