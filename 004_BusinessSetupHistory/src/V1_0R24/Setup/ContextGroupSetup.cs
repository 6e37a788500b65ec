/*
 * Holds the acquisition settings of one group of contexts, such as gain, A-scan window, pulse,
 * filter, alarms and beam formation, together with the contexts it contains. Equals decides when
 * two groups describe the same configuration. It compares nested contexts and alarms in list order
 * through their own Equals, and most doubles within BusinessSetup.DoublePrecision. A few values
 * count only when flags on the group say they apply. The beam formation is held in four nullable
 * fields, and the comparison expects exactly one of them to be set.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R24.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;

        public double Gain;
        public bool HasAReferenceGain;
        /// <summary>
        /// Takes part in equality only when both groups have HasAReferenceGain set.
        /// </summary>
        public double ReferenceGain;
        public double SoftGain;

        public long AScanStart;
        public long AScanRange;
        public Enums.AscanExtraRangeType AScanExtraRangeType;

        public double WedgeDelay;
        public double SoundVelocity;
        
        /// <summary>
        /// Ignored by equality when PulseWidthType is Auto.
        /// </summary>
        public double PulseWidth;
        
        public double RejectionLevel;
        public double ReferenceAmplitude;
        public uint AScanPointQuantity;
        public bool IsVideoFilterEnabled;

        public uint AveragingFactor;

        public Enums.TransceiverMode TransceiverMode;
        public Enums.RectificationType RectificationType;
        public Enums.WaveType WaveType;
        public Enums.Technology GroupTechnology;

        public uint ConnectorIdentifier;
        /// <summary>
        /// Not compared by Equals, unlike ConnectorIdentifier.
        /// </summary>
        public Enums.Technology ConnectorTechnology;

        /// <summary>
        /// At most one of these four beam setups is expected to be non-null. Equals compares the
        /// one that is set and requires the other three to be null.
        /// </summary>
        public Conventional.ConventionalBeamSetup ConventionalBeamSetup;
        public FocalLaws.SectorialBeamFormationSetup SectorialBeamSetup;
        public FocalLaws.LinearBeamFormationSetup LinearBeamSetup;
        public FocalLaws.CompoundBeamFormationSetup CompoundBeamSetup;
        public Enums.BeamFormationType BeamFormationType;

        public Enums.PulseWidthType PulseWidthType;

        /// <summary>
        /// Both lists are compared with SequenceEqual, so neither may be null on either side of a
        /// comparison; a null list makes it throw ArgumentNullException.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public List<Alarm.AlarmSetup> Alarms = new List<Alarm.AlarmSetup>();

        /// <summary>
        /// Nullable: two nulls compare equal, and null against any value compares unequal.
        /// </summary>
        public uint? AScanSynchronization;

        public Calibration.CalibrationStateSetup CalibrationState;

        public bool IsAutoNumberOfPoints;

        public Enums.InspectionTechnique InspectionTechnique;
        /// <summary>
        /// Equals calls Filter.Equals directly, so this side's Filter must not be null.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public double SmoothingFilter;

        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;
            
            // Contexts are checked first and return early. Two empty lists pass, but [a, b]
            // against [b, a] fails because order counts.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
                return false;

            // AScanStart and AScanRange are long and widen to double for the tolerance comparison.
            // PulseWidth is skipped when PulseWidthType is Auto, and because the types must also
            // match, both sides are then Auto. Alarms must have the same length and match in
            // order: [a, b, c] against [a, b] does not match.
            var group = ID == other.ID &&
                        Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                        (PulseWidthType == Enums.PulseWidthType.Auto || 
                         Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision)) &&
                        Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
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
                        AScanSynchronization == other.AScanSynchronization &&
                        Equals(CalibrationState, other.CalibrationState) &&
                        PulseWidthType == other.PulseWidthType &&
                        Alarms.SequenceEqual(other.Alarms) &&
                        IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                        Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, BusinessSetup.DoublePrecision);

            // HasAReferenceGain must already match, so the flags are either both true and
            // ReferenceGain must agree, or both false and ReferenceGain is ignored. For example,
            // reference gains 6.0 and 12.0 compare equal when neither group has a reference gain.
            // From here on group is combined with &=, so every remaining check runs even after an
            // earlier one has failed.
            if (HasAReferenceGain && other.HasAReferenceGain)
                group &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);

            // Exactly one beam setup is expected on this instance. The one that is set must equal
            // the other's, and the remaining three must be null here. Only this side's nulls are
            // checked. With no beam setup at all, the other group must have none either.
            if (ConventionalBeamSetup != null)
            {
                group &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                // If two beam setups are set here, this null check fails for whichever was found
                // first in the order Conventional, Sectorial, Linear, Compound. Such an instance
                // then equals no other instance, and itself only through the reference check
                // above.
                group &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                group &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                group &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                group &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                group &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                group &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                group &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
                group &= other.ConventionalBeamSetup == null &&
                         other.SectorialBeamSetup == null &&
                         other.LinearBeamSetup == null &&
                         other.CompoundBeamSetup == null;

            return group;
        }

        public override bool Equals(object other)
        {
            // Objects of other types become null through the as cast and compare unequal.
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
