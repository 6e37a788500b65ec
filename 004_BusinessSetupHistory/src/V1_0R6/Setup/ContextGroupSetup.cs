/*
 * Describes one probe group: gains, A-scan window, pulse, filter, waveform options, its beam
 * contexts, alarms, calibration state and one of four beam formation setups. Equality first
 * compares the contexts, then every scalar and nested value, and finally the beam setup chosen by
 * which of its fields is non-null. Doubles are compared within BusinessSetup.DoublePrecision, and
 * the long A-scan start and range go through the same approximate comparison.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R6.Setup.Alarm;
using BusinessSetupHistory.V1_0R6.Setup.Calibration;
using BusinessSetupHistory.V1_0R6.Setup.Conventional;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using BusinessSetupHistory.V1_0R6.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// One probe group and its acquisition parameters; equality also needs at most one beam
    /// formation set on this instance.
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;

        public double Gain;

        public bool HasAReferenceGain;

        /// <summary>
        /// Only meaningful when HasAReferenceGain is set; Equals ignores it otherwise.
        /// </summary>
        public double ReferenceGain;

        public FilterSetup Filter = new FilterSetup();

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

        /// <summary>
        /// Compared element by element in list order through ContextSetup.Equals, before any other
        /// field.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        public Technology GroupTechnology;
        public uint ConnectorIdentifier;

        public Technology ConnectorTechnology;

        /// <summary>
        /// The four beam setup fields are alternatives. Equals uses the first non-null one, in the
        /// order conventional, sectorial, linear, compound.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        public SectorialBeamFormationSetup SectorialBeamSetup;

        public LinearBeamFormationSetup LinearBeamSetup;

        public CompoundBeamFormationSetup CompoundBeamSetup;

        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Nullable and compared with ==, so null matches only null, and a value matches only the
        /// same value.
        /// </summary>
        public uint? AScanSynchronization;

        public CalibrationStateSetup CalibrationState;

        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        public bool IsAutoNumberOfPoints;

        public InspectionTechnique InspectionTechnique;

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

            // Contexts are checked first, so a mismatch there returns before the long field chain
            // below is evaluated.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // Every comparison is joined with &&, so evaluation stops at the first mismatch.
            // PulseWidth counts only when PulseWidthType is not Auto, and the two types must
            // already be equal. For example, two Auto groups with pulse widths 50 and 80 still
            // compare equal. CalibrationState goes through the static object.Equals, so two null
            // states match. Alarms must be equal pairwise in the same order.
            var equal = (ID == other.ID) &&
                        Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity,
                            BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel,
                            BusinessSetup.DoublePrecision) &&
                        Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude,
                            BusinessSetup.DoublePrecision) &&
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
                        ((PulseWidthType == PulseWidthType.Auto) ||
                        (Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision))) &&
                        AScanSynchronization == other.AScanSynchronization &&
                        Equals(CalibrationState, other.CalibrationState) &&
                        Alarms.SequenceEqual(other.Alarms) &&
                        IsAutoNumberOfPoints == other.IsAutoNumberOfPoints;
            // HasAReferenceGain already had to match, so this runs only when both groups carry a
            // reference gain. When both flags are false, reference gains of 3 and 9 make no
            // difference.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equal &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain,
                    BusinessSetup.DoublePrecision);
            }
            // Returning here skips the beam setup comparison whenever any earlier check failed.
            if (!equal)
            {
                return false;
            }

            // Only the other group's field of the same kind is compared, while the exclusivity
            // test reads this instance's remaining fields. For example, with only
            // ConventionalBeamSetup set here, the two conventional setups must be equal and this
            // group's sectorial, linear and compound fields must all be null.
            if (ConventionalBeamSetup != null)
            {
                equal &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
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

            return equal;
        }

        public override bool Equals(object other)
        {
            // With `as`, a null argument or one of another type arrives as null and fails the null
            // check.
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
