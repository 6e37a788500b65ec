/*
 * Describes one acquisition group: gain and A-scan timing, pulser and filter options, its contexts
 * and alarms, its calibration state and the beam setup that shapes it. Equals first requires
 * matching context lists, then builds one result from the field checks, adds the reference-gain
 * check and finally the beam-setup checks. Doubles, where compared, and the A-scan start and range
 * are matched within BusinessSetup.DoublePrecision, while enums, counters, IDs and flags must
 * match exactly. ConnectorTechnology is not compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Alarm;
using BusinessSetupHistory.V1_0R34.Setup.Calibration;
using BusinessSetupHistory.V1_0R34.Setup.Conventional;
using BusinessSetupHistory.V1_0R34.Setup.Enums;
using BusinessSetupHistory.V1_0R34.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R34.Setup
{
  public class ContextGroupSetup : IEquatable<ContextGroupSetup>
  {
    public uint ID;

    public double Gain;

    /// <summary>
    /// Gates ReferenceGain: the reference gain only enters equality when both groups have this flag
    /// set.
    /// </summary>
    public bool HasAReferenceGain;
    
    public double ReferenceGain;

    public double SoftGain;

    /// <summary>
    /// Whole microseconds stored as long; equality still runs them through the approximate
    /// comparison.
    /// </summary>
    public long AScanStart; // us

    public long AScanRange; // us

    public AscanExtraRangeType AScanExtraRangeType;

    public double WedgeDelay; // us

    public double SoundVelocity; // m/s

    public double PulseWidth;

    public double RejectionLevel; // %

    public double ReferenceAmplitude; // %

    public uint AScanPointQuantity;

    public bool IsVideoFilterEnabled;

    public uint AveragingFactor;

    public TransceiverMode TransceiverMode;

    public RectificationType RectificationType;

    public FilterSetup Filter = new FilterSetup();

    public WaveType WaveType;

    public Technology GroupTechnology;

    public uint ConnectorIdentifier;

    public Technology ConnectorTechnology;

    public List<ContextSetup> ContextSetups = new List<ContextSetup>();

    /// <summary>
    /// At most one of the four beam setup fields is expected to be non-null; Equals treats an
    /// instance with two of them set as unequal to any other instance.
    /// </summary>
    public ConventionalBeamSetup ConventionalBeamSetup;
    
    public SectorialBeamFormationSetup SectorialBeamSetup;

    public LinearBeamFormationSetup LinearBeamSetup;

    public CompoundBeamFormationSetup CompoundBeamSetup;

    /// <summary>
    /// Compared on its own; Equals does not check that it agrees with which beam setup field is
    /// set.
    /// </summary>
    public BeamFormationType BeamFormationType;

    public PulseWidthType PulseWidthType;

    /// <summary>
    /// Nullable: null matches only null, and a set value must match exactly.
    /// </summary>
    public uint? AScanSynchronization;

    public CalibrationStateSetup CalibrationState;

    public List<AlarmSetup> Alarms = new List<AlarmSetup>();

    public bool IsAutoNumberOfPoints;

    public InspectionTechnique InspectionTechnique;

    public double SmoothingFilter;

    /// <summary>
    /// Compared exactly; for groups converted from the previous version it comes from
    /// SetupConverter.GetDefaultSizingType.
    /// </summary>
    public SizingType SizingType;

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
      // Context lists are compared element by element with ContextSetup's Equals, so the same
      // contexts in another order, or a different count, fail here before any other field is read.
      if (!ContextSetups.SequenceEqual(other.ContextSetups))
      {
        return false;
      }
      // Alarms are compared in full and in list order, so lists of 2 and 3 alarms are unequal.
      // PulseWidth is skipped when
      // PulseWidthType is Auto; both sides already share that type. CalibrationState may be null
      // on either side.
      bool equal = ID == other.ID &&
                   Gain.AreApproximatelyEqual(other.Gain, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                   WedgeDelay.AreApproximatelyEqual(other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                   SoundVelocity.AreApproximatelyEqual(other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                   RejectionLevel.AreApproximatelyEqual(other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                   ReferenceAmplitude.AreApproximatelyEqual(other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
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
                   (PulseWidthType == PulseWidthType.Auto ?
                      true : PulseWidth.AreApproximatelyEqual(other.PulseWidth, BusinessSetup.DoublePrecision)) && 
                   AScanSynchronization == other.AScanSynchronization &&
                   Equals(CalibrationState, other.CalibrationState) &&
                   Alarms.SequenceEqual(other.Alarms) &&
                   IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                   SmoothingFilter.AreApproximatelyEqual(other.SmoothingFilter, BusinessSetup.DoublePrecision) &&
                   SoftGain.AreApproximatelyEqual(other.SoftGain, BusinessSetup.DoublePrecision) &&
                   SizingType == other.SizingType;

      // HasAReferenceGain already has to match above, so this only runs when both flags are true;
      // with both false, reference gains such as 3 and 5 leave the result unchanged.
      if (HasAReferenceGain && other.HasAReferenceGain)
      {
        equal &= ReferenceGain.AreApproximatelyEqual(other.ReferenceGain, BusinessSetup.DoublePrecision);
      }

      // At most one beam setup may be set on this instance; with none set, the other instance
      // must have none either. Only this instance's other beam fields are checked for null. The
      // other instance is matched through the chosen beam's Equals.
      if (ConventionalBeamSetup != null)
      {
        equal &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
        // Example: a group holding both a conventional and a sectorial setup fails on this line
        // whatever the other group holds.
        equal &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
      }
      else if (SectorialBeamSetup != null)
      {
        equal &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
        equal &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
      }
      else if (LinearBeamSetup != null)
      {
        equal &= LinearBeamSetup.Equals(other.LinearBeamSetup);
        equal &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
      }
      else if (CompoundBeamSetup != null)
      {
        equal &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
        equal &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
      }
      else
      {
        // A group with no beam setup equals only a group that also has no beam setup.
        equal &= other.ConventionalBeamSetup == null &&
                 other.SectorialBeamSetup == null &&
                 other.LinearBeamSetup == null &&
                 other.CompoundBeamSetup == null;
      }

      // Results are folded with &=, so every beam check runs even after an earlier mismatch, and
      // one failed check makes the whole result false.
      return equal;
    }

    public override bool Equals(object other)
    {
      // Null or any non-ContextGroupSetup becomes null here and so compares unequal.
      return Equals(other as ContextGroupSetup);
    }
    
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
