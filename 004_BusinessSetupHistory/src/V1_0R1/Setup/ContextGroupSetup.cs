/*
 * Describes one group of acquisition settings: gain, the A-scan window, wave and filter
 * parameters, its per-beam contexts, alarms, calibration state and at most one of four beam
 * formation setups. Equality runs in three stages. First the context list is compared in order.
 * Then the scalar, enum and nested fields are tested as one conjunction. Last comes the beam
 * setup, picked by which field on this side is non-null. Doubles and the A-scan window match
 * within BusinessSetup.DoublePrecision; enums, counts and identifiers must match exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R1.Setup.Alarm;
using BusinessSetupHistory.V1_0R1.Setup.Calibration;
using BusinessSetupHistory.V1_0R1.Setup.Conventional;
using BusinessSetupHistory.V1_0R1.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Matched exactly in Equals, along with ConnectorIdentifier, AScanPointQuantity and
        /// AveragingFactor.
        /// </summary>
        public uint ID;
        public double Gain;
        public long AScanStart;
        public long AScanRange;
        public Enums.AscanExtraRangeType AScanExtraRangeType;
        public double WedgeDelay;
        public double SoundVelocity;
        public double PulseWidth;
        public double RejectionLevel;
        public double ReferenceAmplitude;
        public uint AScanPointQuantity;
        public bool IsVideoFilterEnabled;
        public uint AveragingFactor;
        public Enums.TransceiverMode TransceiverMode;
        /// <summary>
        /// Created with the group so Equals can call Filter.Equals without a null check; replacing
        /// it with null would make that call throw.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public Enums.RectificationType RectificationType;
        public Enums.WaveType WaveType;
        public Enums.Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Enums.Technology ConnectorTechnology;
        /// <summary>
        /// Compared in list order by Equals, so reordering the contexts makes two groups unequal.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        /// <summary>
        /// Equals expects at most one of these four beam setups to be set; a second non-null one on
        /// this side makes the comparison fail.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public Enums.BeamFormationType BeamFormationType;
        public Enums.PulseWidthType PulseWidthType;
        /// <summary>
        /// Nullable; Equals uses the lifted ==, so null matches only null and a value matches only
        /// the same value.
        /// </summary>
        public uint? AScanSynchronization;
        public CalibrationStateSetup CalibrationState;
        public bool IsAutoNumberOfPoints;
        public Enums.InspectionTechnique InspectionTechnique;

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

            // Checked first, on its own, so a differing context list returns before the long
            // field-by-field test.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // PulseWidth is compared only when the mode is not Auto. PulseWidthType equality is
            // checked just before, so both sides share the mode. Alarms are compared in list order
            // and must have the same length. For example, [a,b,c] against [a,b] does not match.
            // The static Equals lets two null CalibrationState values match.
            bool isEqual = ID == other.ID &&
                           Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart,
                               BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange,
                               BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay,
                               BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity,
                               BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel,
                               BusinessSetup.DoublePrecision) &&
                           Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude,
                               BusinessSetup.DoublePrecision) &&
                           AScanPointQuantity == other.AScanPointQuantity &&
                           IsVideoFilterEnabled == other.IsVideoFilterEnabled && AveragingFactor == other.AveragingFactor &&
                           TransceiverMode == other.TransceiverMode &&
                           InspectionTechnique == other.InspectionTechnique &&
                           RectificationType == other.RectificationType && Filter.Equals(other.Filter) &&
                           WaveType == other.WaveType && GroupTechnology == other.GroupTechnology && ConnectorIdentifier == other.ConnectorIdentifier &&
                           BeamFormationType == other.BeamFormationType &&
                           AScanExtraRangeType == other.AScanExtraRangeType &&
                           PulseWidthType == other.PulseWidthType &&
                           (PulseWidthType == Enums.PulseWidthType.Auto ||
                            Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth,
                                BusinessSetup.DoublePrecision)) &&
                           AScanSynchronization == other.AScanSynchronization &&
                           Equals(CalibrationState, other.CalibrationState) &&
                           Alarms.SequenceEqual(other.Alarms) &&
                           IsAutoNumberOfPoints == other.IsAutoNumberOfPoints;

            // Returning here skips the beam setup checks when any earlier field already differs.
            if (!isEqual)
            {
                return false;
            }

            // Only the first non-null beam setup in the order Conventional, Sectorial, Linear,
            // Compound is compared with the same field of other. For example, if this side has a
            // Sectorial setup and no Conventional one, other.SectorialBeamSetup is passed to
            // SectorialBeamSetup.Equals, and this side's Linear and Compound fields must be null.
            if (ConventionalBeamSetup != null)
            {
                isEqual &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                // The &= keeps a false result from the Equals call above; this line adds the rule
                // that this side holds no second beam setup.
                isEqual &= (SectorialBeamSetup == null && LinearBeamSetup == null &&
                            CompoundBeamSetup == null);
            }
            else if (SectorialBeamSetup != null)
            {
                isEqual &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                isEqual &= (ConventionalBeamSetup == null && LinearBeamSetup == null &&
                            CompoundBeamSetup == null);
            }
            else if (LinearBeamSetup != null)
            {
                isEqual &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                isEqual &= (ConventionalBeamSetup == null && SectorialBeamSetup == null &&
                            CompoundBeamSetup == null);
            }
            else if (CompoundBeamSetup != null)
            {
                isEqual &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                isEqual &= (ConventionalBeamSetup == null && SectorialBeamSetup == null &&
                            LinearBeamSetup == null);
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                isEqual &= other.ConventionalBeamSetup == null &&
                           other.SectorialBeamSetup == null &&
                           other.LinearBeamSetup == null &&
                           other.CompoundBeamSetup == null;
            }

            // isEqual is true on entry to the beam stage, so the beam comparison alone decides the
            // result.
            return isEqual;
        }

        /// <summary>
        /// Any argument that is not a ContextGroupSetup becomes null through the as cast and
        /// compares unequal.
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
