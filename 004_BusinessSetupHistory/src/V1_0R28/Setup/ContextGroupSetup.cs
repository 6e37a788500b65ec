/*
 * Defines the settings of one group of acquisition contexts and the rule for when two groups are
 * equal. Equals first compares the contexts in order. It then combines exact checks of ids,
 * counts, flags and enums with tolerance checks of doubles. Finally it adds conditional checks for
 * the reference gain and for the single beam setup. Pulse width and reference gain are compared
 * only when the flags that govern them allow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R28.Setup.Alarm;
using BusinessSetupHistory.V1_0R28.Setup.Calibration;
using BusinessSetupHistory.V1_0R28.Setup.Conventional;
using BusinessSetupHistory.V1_0R28.Setup.Enums;
using BusinessSetupHistory.V1_0R28.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    /// <summary>
    /// A group of contexts that share acquisition settings. It must hold at most one of the four
    /// beam setups to compare equal to another instance.
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;
        public FilterSetup Filter = new FilterSetup();
        public double Gain;
        /// <summary>
        /// Decides whether ReferenceGain takes part in Equals.
        /// </summary>
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        /// <summary>
        /// AScanStart and AScanRange are whole numbers, yet Equals converts them to float before
        /// its tolerance check.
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
        /// ConnectorTechnology is not compared in Equals; GroupTechnology and ConnectorIdentifier
        /// are.
        /// </summary>
        public Technology ConnectorTechnology;
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// Nullable: in Equals two nulls match, and a null and a value do not.
        /// </summary>
        public uint? AScanSynchronization;
        /// <summary>
        /// May be null; Equals compares it through static Equals, so two null states match.
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        /// <summary>
        /// Compared in order by Equals, so reordering contexts or alarms makes groups unequal.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public bool IsAutoNumberOfPoints;

        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;

        public bool Equals(ContextGroupSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Checked first, so groups whose context lists differ in count, order or content
            // return false before anything else is evaluated.
            if (!ContextSetups.SequenceEqual(other.ContextSetups)) { return false; }

            // Holds the unconditional checks, and the later steps only narrow it with &=, so a
            // false here stays false. PulseWidth is compared only when PulseWidthType is not Auto,
            // and only after both types have been found equal.
            var maybeEquals =
                ID == other.ID &&
                Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual((float)AScanStart, (float)other.AScanStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual((float)AScanRange, (float)other.AScanRange, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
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
                PulseWidthType == other.PulseWidthType &&
                (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision)) &&
                AScanSynchronization == other.AScanSynchronization &&
                Equals(CalibrationState, other.CalibrationState) &&
                Alarms.SequenceEqual(other.Alarms) &&
                IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, BusinessSetup.DoublePrecision);

            // The two flags are already known to be equal, so ReferenceGain is compared only when
            // both groups have a reference gain. Example: with HasAReferenceGain false on both
            // groups, ReferenceGain values of 3 and 5 still compare equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                maybeEquals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);
            }

            // The first non-null beam setup on this instance decides which of the other group's
            // beam setups is compared. The order checked is conventional, sectorial, linear, then
            // compound. The remaining beam setups on this instance must all be null.
            if (ConventionalBeamSetup != null)
            {
                maybeEquals &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                maybeEquals &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                maybeEquals &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                maybeEquals &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                maybeEquals &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                maybeEquals &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                maybeEquals &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                maybeEquals &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                maybeEquals &= other.ConventionalBeamSetup == null &&
                               other.SectorialBeamSetup == null &&
                               other.LinearBeamSetup == null &&
                               other.CompoundBeamSetup == null;
            }

            return maybeEquals;
        }

        public override bool Equals(object other) => Equals(other as ContextGroupSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
