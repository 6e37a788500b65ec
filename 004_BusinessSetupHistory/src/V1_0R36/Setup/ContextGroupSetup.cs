/*
 * Holds the acquisition settings of one group of contexts and decides whether two groups are the
 * same. The settings cover gain, A-scan window, pulser, filter, alarms, calibration, compliance
 * and beam formation. Equals first compares the ordered ContextSetups, then folds every scalar,
 * enum and nested setup into one result. Nested setups such as FilterSetup, AlarmSetup and
 * ContextSetup are compared through their own Equals, so a change to any of those classes changes
 * what counts as an equal group here. Floating values go through the approximate comparison, and
 * ID, flags and enums must match exactly.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Alarm;
using BusinessSetupHistory.V1_0R36.Setup.Calibration;
using BusinessSetupHistory.V1_0R36.Setup.Conventional;
using BusinessSetupHistory.V1_0R36.Setup.Enums;
using BusinessSetupHistory.V1_0R36.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class ContextGroupSetup :  System.IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Created empty so Equals can call Filter.Equals without a null check; assigning null here
        /// would make Equals throw.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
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
        /// <summary>
        /// Equals expects at most one of these four beam setups to be set, and treats a group with
        /// two of them as different from any other group.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        public uint? AScanSynchronization;
        public CalibrationStateSetup CalibrationState;
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;
        public SizingType SizingType;
        public ComplianceSetup ComplianceSetup;

        public bool Equals(ContextGroupSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Context lists are compared in order, element by element through ContextSetup.Equals,
            // and a mismatch returns at once before any other field is read.
            if (!ContextSetups.SequenceEqual(other.ContextSetups)) return false;

            // PulseWidth counts only when PulseWidthType is not Auto; since the types must already
            // match, two Auto groups with different widths are equal. CalibrationState uses the
            // static object.Equals, so two nulls match and a single null does not.
            var result = ID == other.ID
                   && Comparison.AreApproximatelyEqual(Gain, other.Gain)
                   && Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart)
                   && Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange)
                   && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay)
                   && Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity)
                   && Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel)
                   && Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude)
                   && HasAReferenceGain == other.HasAReferenceGain
                   && AScanPointQuantity == other.AScanPointQuantity
                   && IsVideoFilterEnabled == other.IsVideoFilterEnabled
                   && AveragingFactor == other.AveragingFactor
                   && TransceiverMode == other.TransceiverMode
                   && InspectionTechnique == other.InspectionTechnique
                   && RectificationType == other.RectificationType
                   && Filter.Equals(other.Filter)
                   && WaveType == other.WaveType
                   && GroupTechnology == other.GroupTechnology
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && BeamFormationType == other.BeamFormationType
                   && AScanExtraRangeType == other.AScanExtraRangeType
                   && PulseWidthType == other.PulseWidthType
                   && (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth))
                   && AScanSynchronization == other.AScanSynchronization
                   && Equals(CalibrationState, other.CalibrationState)
                   && Alarms.SequenceEqual(other.Alarms)
                   && IsAutoNumberOfPoints == other.IsAutoNumberOfPoints
                   && Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter)
                   && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
                   && SizingType == other.SizingType;

            // ReferenceGain is compared only when both sides have one; a one-sided reference gain
            // already failed on the HasAReferenceGain check above.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                result &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain);
            }

            // Compliance must match. If this side is null, the other side's ComplianceSetup must
            // be null too.
            result &= Equals(ComplianceSetup, other.ComplianceSetup);

            // Branches are tried in the order conventional, sectorial, linear, compound; the first
            // non-null beam setup on this side must equal the other side's setup of the same kind,
            // and this side's other three must be null.
            if (ConventionalBeamSetup != null)
            {
                result &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                result &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                result &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                result &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                result &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                result &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                result &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                result &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                result &= other.ConventionalBeamSetup == null &&
                          other.SectorialBeamSetup == null &&
                          other.LinearBeamSetup == null &&
                          other.CompoundBeamSetup == null;
            }

            // The &= steps do not stop early, so every remaining comparison still runs after
            // result turns false.
            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
