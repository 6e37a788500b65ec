/*
 * Describes one acquisition group: filter, gain, A-scan, pulse and beam settings, along with its
 * contexts and alarms. Equals decides equality in stages: first the context list, then one long
 * conjunction over the scalar and child fields, then reference gain, then the beam setup. Tolerant
 * comparisons use BusinessSetup.DoublePrecision, while enums, identifiers and flags must match
 * exactly.
 */
using BusinessSetupHistory.V1_0R14.Setup.Alarm;
using BusinessSetupHistory.V1_0R14.Setup.Calibration;
using BusinessSetupHistory.V1_0R14.Setup.Conventional;
using BusinessSetupHistory.V1_0R14.Setup.Enums;
using BusinessSetupHistory.V1_0R14.Setup.FocalLaws;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class ContextGroupSetup:System.IEquatable<ContextGroupSetup>
    {
        #region Fields

        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        /// Compared exactly by Equals.
        /// </summary>
        public uint ID;

        public double Gain;

        /// <summary>
        /// Equals compares this list with SequenceEqual, so the same contexts in a different order
        /// make two groups unequal.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        /// <summary>
        /// Decides whether ReferenceGain counts in Equals. Since this flag must match first, the
        /// gain is only compared when both groups have it set.
        /// </summary>
        public bool HasAReferenceGain;

        public double ReferenceGain;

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
        /// The four beam setup fields default to null. Equals takes the first non-null one, in the
        /// order Conventional, Sectorial, Linear, Compound, as this group's beam and requires the
        /// others on this group to be null.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup = null;

        public SectorialBeamFormationSetup SectorialBeamSetup = null;

        public LinearBeamFormationSetup LinearBeamSetup = null;

        public CompoundBeamFormationSetup CompoundBeamSetup = null;

        public BeamFormationType BeamFormationType;

        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Nullable. Equals compares it with lifted ==, so null matches only null.
        /// </summary>
        public uint? AScanSynchronization;

        public CalibrationStateSetup CalibrationState = null;

        public bool IsAutoNumberOfPoints;

        public InspectionTechnique InspectionTechnique;

        public double SmoothingFilter;
         
        #endregion

        #region IEquatable Implement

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

            // Contexts are checked first. A reordered or differently sized context list returns
            // false before any scalar is read.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // Alarms are compared in list order and must have the same length, so [A, B] and
            // [A, B, C] are unequal. PulseWidth is skipped when
            // both types are Auto. CalibrationState goes through static Equals, so two nulls are
            // equal and one null is not.
            if (ID == other.ID
                && Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision)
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
                && (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision)) //I compare only if the pulse width type is manual, so I'm sure that the pulse width will not be equal to the automatic one
                && AScanSynchronization == other.AScanSynchronization
                && Equals(CalibrationState, other.CalibrationState)
                && Alarms.SequenceEqual(other.Alarms)
            && IsAutoNumberOfPoints == other.IsAutoNumberOfPoints
            && Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision))
            {
            }
            else
            {
                // Reached when any scalar, enum or child comparison above fails; the empty true
                // branch only lets control fall through to the checks below. ConnectorTechnology
                // and ReferenceGain are not part of that conjunction.
                return false;
            }

            //Here I make sure that I do not compare reference gain if the reference gain is disabled
            var isCtEqual = (!HasAReferenceGain || !other.HasAReferenceGain || Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision));

            // Example: two groups with HasAReferenceGain false and ReferenceGain 3 and 5 still
            // pass. Past this check isCtEqual is true, so the &= steps below reduce to the beam
            // comparison alone.
            if (!isCtEqual )
            {
                return false;
            }

            // Only this group's fields choose the branch. Example: if this group has both
            // Conventional and Sectorial set, the first branch runs. Even when the Conventional
            // comparison passes, the null check on Sectorial clears isCtEqual and the result is
            // false.
            if (ConventionalBeamSetup != null)
            {
                isCtEqual &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                isCtEqual &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                isCtEqual &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                isCtEqual &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                isCtEqual &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                isCtEqual &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                isCtEqual &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                isCtEqual &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                isCtEqual &= other.ConventionalBeamSetup == null &&
                             other.SectorialBeamSetup == null &&
                             other.LinearBeamSetup == null &&
                             other.CompoundBeamSetup == null;
            }

            return isCtEqual;

        }
        #endregion

        #region Object Overrides

        /// <summary>
        /// A null or non-ContextGroupSetup argument becomes null through as and yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
