/*
 * Describes one group of acquisition contexts: gain, A-scan window, pulse, filter, wave and
 * technology settings, its ContextSetup items, alarms, calibration state and four beam formation
 * slots. Equals expects at most one of those slots to hold a value. Equals is the only logic here,
 * and it defers to the Equals of the nested setups, so a group's equality is as deep as theirs.
 * Lists are matched in order, doubles within 1e-14, and everything else exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Alarm;
using BusinessSetupHistory.V1_0R11.Setup.Calibration;
using BusinessSetupHistory.V1_0R11.Setup.Conventional;
using BusinessSetupHistory.V1_0R11.Setup.Enums;
using BusinessSetupHistory.V1_0R11.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;

        public double Gain;

        /// <summary>
        /// Flags whether ReferenceGain carries a value; when it is false on both sides, Equals
        /// ignores ReferenceGain.
        /// </summary>
        public bool HasAReferenceGain;
        public double ReferenceGain;

        /// <summary>
        /// AScanStart and AScanRange are long, but they go through the same approximate comparison
        /// as the doubles.
        /// </summary>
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

        /// <summary>
        /// Created eagerly and called directly in Equals, so it must not be set to null.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        public Technology ConnectorTechnology;

        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        /// <summary>
        /// The four beam setup fields default to null. Equals picks the one to compare by taking
        /// the first non-null field in the order Conventional, Sectorial, Linear, Compound.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        public SectorialBeamFormationSetup SectorialBeamSetup;

        public LinearBeamFormationSetup LinearBeamSetup;

        public CompoundBeamFormationSetup CompoundBeamSetup;

        public BeamFormationType BeamFormationType;

        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Nullable: Equals treats two nulls as equal and null against any number as different.
        /// </summary>
        public uint? AScanSynchronization;

        /// <summary>
        /// Compared through the static Equals, so null on both sides matches.
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        public bool IsAutoNumberOfPoints;

        public InspectionTechnique InspectionTechnique;

        #region Equality and hashing

        /// <summary>
        /// Groups are equal when their settings match and the same single beam setup is present. A
        /// group with no beam setup equals only a group that also has no beam setup.
        /// </summary>
        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ContextSetups are compared first and in order. PulseWidth is skipped when both types
            // are Auto, since the pulse width types must already match. Alarms are compared in
            // list order and must have the same length, so [a, b] does not equal [a].
            var resultIsEqual =
                ContextSetups.SequenceEqual(other.ContextSetups) &&
                ID == other.ID &&
                Comparison.AreApproximatelyEqual(Gain, other.Gain, 1e-14) &&
                Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, 1e-14) &&
                Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, 1e-14) &&
                Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14) &&
                Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, 1e-14) &&
                Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, 1e-14) &&
                Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, 1e-14) &&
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
                (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, 1e-14)) &&
                AScanSynchronization == other.AScanSynchronization &&
                Equals(CalibrationState, other.CalibrationState) &&
                Alarms.SequenceEqual(other.Alarms) &&
                IsAutoNumberOfPoints == other.IsAutoNumberOfPoints;

            // HasAReferenceGain must already match, so this step only tightens the result when
            // both groups carry a reference gain. Example: both flags false with ReferenceGain 3
            // and 5 still compare equal, while both flags true compares the two values within
            // 1e-14.
            if (HasAReferenceGain && other.HasAReferenceGain)
                resultIsEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);

            // Returns before the beam checks, which could only keep a false result false.
            if (!resultIsEqual)
                return false;

            // The first non-null slot in this group is compared with the same slot in other, and
            // the remaining slots of this group must be null. Example: if this group has both
            // Conventional and Sectorial set, Conventional is compared and then the null check on
            // the other three slots turns the result false.
            if (ConventionalBeamSetup != null)
            {
                // Calls Equals on this group's setup and passes other's matching slot, which may
                // be null.
                resultIsEqual &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                resultIsEqual &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                resultIsEqual &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                resultIsEqual &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                resultIsEqual &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                resultIsEqual &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                resultIsEqual &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                resultIsEqual &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                resultIsEqual &= other.ConventionalBeamSetup == null &&
                                 other.SectorialBeamSetup == null &&
                                 other.LinearBeamSetup == null &&
                                 other.CompoundBeamSetup == null;
            }

            return resultIsEqual;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
