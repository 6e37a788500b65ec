/*
 * Holds one acquisition group's settings and decides when two groups count as the same. Equals
 * first compares ContextSetups, then runs one && chain that stops at the first mismatch. Doubles
 * go through Comparison.AreApproximatelyEqual with BusinessSetup.DoublePrecision, while integers,
 * flags and enums must match exactly. Nested setups use their own Equals, and alarms are compared
 * element by element through AlarmSetup.Equals. The last five clauses tie the group to its single
 * beam formation setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Alarm;
using BusinessSetupHistory.V1_0R26.Setup.Calibration;
using BusinessSetupHistory.V1_0R26.Setup.Conventional;
using BusinessSetupHistory.V1_0R26.Setup.Enums;
using BusinessSetupHistory.V1_0R26.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R26.Setup.PhasedArray;


namespace BusinessSetupHistory.V1_0R26.Setup
{
    /// <summary>
    /// One acquisition group: shared acquisition parameters, its contexts, its alarms and its beam
    /// formation setup.
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        //Common
        public uint ID;
        public double Gain;
        public bool HasAReferenceGain;
        /// <summary>
        /// Equals compares this value only when both groups have HasAReferenceGain set. For
        /// example, with both flags false, ReferenceGain 10 and 12 still match.
        /// </summary>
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
        
        /// <summary>
        /// Equals calls Filter.Equals on this instance without a null check, so this field must
        /// stay non-null here. The other group's Filter is only passed in as the argument.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public WaveType WaveType;
        /// <summary>
        /// Equals calls SequenceEqual on this list with the other group's list, so both must be
        /// non-null. Each pair goes through ContextSetup's equality, so [A,B] and [B,A] differ.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;

        /// <summary>
        /// Equals requires exactly one of these four to be set on this instance. A group with none
        /// set never equals another instance.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Compared with the lifted ==, so two nulls match, null against 0 does not, and 3 matches
        /// only 3.
        /// </summary>
        public uint? AScanSynchronization;
        /// <summary>
        /// Equals compares alarms in full and in order. So neither [A,B] and [A,B,C] nor [A,B] and
        /// [A,C] are equal.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        /// <summary>
        /// Compared through the static object.Equals, so two nulls match, and a null on one side
        /// alone fails before CalibrationStateSetup's own Equals runs.
        /// </summary>
        public CalibrationStateSetup CalibrationState;
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;

        /// <summary>
        /// To trace the beam clauses, take a group that has only LinearBeamSetup. The first clause
        /// passes because one is set, and the conventional, sectorial and compound clauses pass
        /// because they are null here. The linear clause then needs
        /// LinearBeamSetup.Equals(other.LinearBeamSetup). When neither group has any of the four,
        /// every beam clause passes and the other fields decide. For PulseWidth, two Auto groups
        /// with widths 50 and 100 still match.
        /// </summary>
        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The same instance is equal to itself at once, which skips the list and tolerance
            // comparisons.
            if (ReferenceEquals(this, other)) { return true; }
            // Contexts must match one for one and in order.
            bool result = ContextSetups.SequenceEqual(other.ContextSetups);

            // PulseWidth is skipped when PulseWidthType is Auto. ReferenceGain counts only when
            // both sides have one. Because the type and the flag must also match, those values
            // matter only when both sides are manual or both have a reference gain. AScanStart and
            // AScanRange are whole numbers but still go through the tolerance compare.
            return result &&
                ID == other.ID &&
                Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) && 
                Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision)) &&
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
                AScanSynchronization == other.AScanSynchronization &&
                AScanExtraRangeType == other.AScanExtraRangeType &&
                PulseWidthType == other.PulseWidthType &&
                Equals(CalibrationState, other.CalibrationState) &&
                Alarms.SequenceEqual(other.Alarms) &&
                IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision) &&
                (!HasAReferenceGain || !other.HasAReferenceGain || Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision)) &&
                (ConventionalBeamSetup != null || SectorialBeamSetup != null || LinearBeamSetup != null || CompoundBeamSetup != null ||
                 other.ConventionalBeamSetup == null && other.SectorialBeamSetup == null && other.LinearBeamSetup == null && other.CompoundBeamSetup == null) &&
                (ConventionalBeamSetup == null || ConventionalBeamSetup.Equals(other.ConventionalBeamSetup) && SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null) &&
                (SectorialBeamSetup == null || SectorialBeamSetup.Equals(other.SectorialBeamSetup) && ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null) &&
                (LinearBeamSetup == null || LinearBeamSetup.Equals(other.LinearBeamSetup) && ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null) &&
                (CompoundBeamSetup == null || CompoundBeamSetup.Equals(other.CompoundBeamSetup) && ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null);
        }

        /// <summary>
        /// The as-cast turns null or any unrelated type into null, which the typed overload answers
        /// with false.
        /// </summary>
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
