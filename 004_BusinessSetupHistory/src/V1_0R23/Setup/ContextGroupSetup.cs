/*
 * Holds the acquisition settings of one group together with its per-beam contexts, alarms,
 * calibration state and beam formation, and decides whether two groups are equal. Equality first
 * compares the context list in order, then combines many fields using the BaseUtil tolerance
 * comparer for doubles and exact checks for enums, counts and flags, and finally compares the
 * single beam formation setup that is present. Nested setups such as the filter, contexts, alarms
 * and calibration state supply their own Equals, so the group result depends on each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R23.Setup.Alarm;
using BusinessSetupHistory.V1_0R23.Setup.Calibration;
using BusinessSetupHistory.V1_0R23.Setup.Conventional;
using BusinessSetupHistory.V1_0R23.Setup.Enums;
using BusinessSetupHistory.V1_0R23.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;
        public double Gain;
        public bool HasAReferenceGain;
        /// <summary>
        /// Read by Equals only when both groups have HasAReferenceGain set; otherwise its value
        /// plays no part.
        /// </summary>
        public double ReferenceGain;
        public FilterSetup Filter = new FilterSetup();
        public double SoftGain;
        /// <summary>
        /// Compared element by element in list order, so the same contexts in another order make
        /// two groups unequal.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public long AScanStart;
        public long AScanRange;
        public AscanExtraRangeType AScanExtraRangeType;
        public double WedgeDelay;
        public double SoundVelocity;
        /// <summary>
        /// Counts in equality only when PulseWidthType is not Auto.
        /// </summary>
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
        /// Equals checks these four beam setups in declaration order and uses the first non-null
        /// one to choose its comparison branch.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// Compared with the lifted nullable ==, so two nulls match and a null never matches a
        /// value.
        /// </summary>
        public uint? AScanSynchronization;
        /// <summary>
        /// Compared through static object.Equals, so two nulls match, a single null fails, and
        /// otherwise the type's own Equals override decides.
        /// </summary>
        public CalibrationStateSetup CalibrationState;
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;

        /// <summary>
        /// Two instances with no beam setup match. A group with more than one beam
        /// setup set never matches.
        /// </summary>
        public bool Equals(ContextGroupSetup other)
        {
            // A null other fails at once, and the same reference succeeds without comparing any
            // field.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Contexts are checked first and return early on a difference; SequenceEqual throws
            // ArgumentNullException if either list is null, and each pair goes through
            // ContextSetup.Equals.
            if (!ContextSetups.SequenceEqual(other.ContextSetups)) return false;

            // AScanStart and AScanRange are compared as floats, so longs above 2^24 can collapse:
            // 16777217 and 16777216 both become 16777216f and match. PulseWidth counts only when
            // the type is not Auto. Alarms must have the same count and match item by item in
            // the same order.
            bool retVal =
                ID == other.ID &&
                Comparison.AreApproximatelyEqual(Gain, other.Gain, 1e-14) &&
                Comparison.AreApproximatelyEqual((float)AScanStart, (float)other.AScanStart, 1e-14) &&
                Comparison.AreApproximatelyEqual((float)AScanRange, (float)other.AScanRange, 1e-14) &&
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
                ((PulseWidthType == PulseWidthType.Auto) || (Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, 1e-14))) &&
                AScanSynchronization == other.AScanSynchronization &&
                Equals(CalibrationState, other.CalibrationState) &&
                Alarms.SequenceEqual(other.Alarms) &&
                IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, 1e-14) &&
                (Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, 1e-14));

            // HasAReferenceGain must already be equal for retVal to stay true, so this step adds
            // the gain only when both sides carry one; two groups without a reference gain and
            // with gains 3 and 7 still match.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                retVal &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            // The branches use &= rather than returning early, so the beam setup Equals still runs
            // when a scalar field already differed, and the result is the conjunction of every
            // check.
            if (ConventionalBeamSetup != null)
            {
                retVal &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                retVal &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                retVal &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                retVal &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                retVal &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                retVal &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                retVal &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                retVal &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                retVal &= other.ConventionalBeamSetup == null &&
                          other.SectorialBeamSetup == null &&
                          other.LinearBeamSetup == null &&
                          other.CompoundBeamSetup == null;
            }
            return retVal;
        }

        /// <summary>
        /// Casts with as, so null or an object of an unrelated type reaches the typed overload as
        /// null and yields false.
        /// </summary>
        public override bool Equals(object other) => Equals(other as ContextGroupSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
