/*
 * Settings for one group of inspection contexts: the contexts themselves, their alarms and filter,
 * gains, the A-scan window, ultrasound parameters, beam formation and calibration state. Equals is
 * the only logic. It compares the context list first and returns early on a mismatch, then folds
 * every other check into one flag. Some fields count only in certain cases: the pulse width when
 * its type is not Auto, the reference gain when both groups have one, and only the single beam
 * setup that is set.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R21.Setup.Alarm;
using BusinessSetupHistory.V1_0R21.Setup.Calibration;
using BusinessSetupHistory.V1_0R21.Setup.Conventional;
using BusinessSetupHistory.V1_0R21.Setup.Enums;
using BusinessSetupHistory.V1_0R21.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class ContextGroupSetup : System.IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Compared in order with SequenceEqual before anything else; a mismatch returns false at
        /// once.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        /// <summary>
        /// Also order-sensitive; alarms are compared after the scalar settings.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public FilterSetup Filter = new FilterSetup();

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

        // Group Technology
        public ConventionalBeamSetup ConventionalBeamSetup;
        /// <summary>
        /// Equals accepts this group only when at most one of these four beam setups is set, and it
        /// takes the first non-null one in the order conventional, sectorial, linear, compound.
        /// </summary>
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public BeamFormationType BeamFormationType;

        // Pulse Width
        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Nullable gate link, compared with ==, so null equals only null.
        /// </summary>
        public uint? AScanSynchronization;
        /// <summary>
        /// May be null; Equals compares it with static object.Equals, so two null states match.
        /// </summary>
        public CalibrationStateSetup CalibrationState;
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;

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

            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // AScanStart and AScanRange are converted to float before the approximate comparison,
            // and the other doubles use the 1e-14 tolerance. Filter must not be null here, because
            // its Equals is called directly.
            bool isEqual = ID == other.ID
                && Comparison.AreApproximatelyEqual(Gain, other.Gain, 1e-14)
                && Comparison.AreApproximatelyEqual((float)AScanStart, (float)other.AScanStart, 1e-14)
                && Comparison.AreApproximatelyEqual((float)AScanRange, (float)other.AScanRange, 1e-14)
                && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14)
                && Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, 1e-14)
                && Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, 1e-14)
                && Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, 1e-14)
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
                && AScanExtraRangeType == other.AScanExtraRangeType;

            // The types must match first. If both are Auto the widths are ignored, so Auto with
            // 100 and Auto with 250 are equal; any other type compares the widths within
            // tolerance.
            isEqual = isEqual
                      && PulseWidthType == other.PulseWidthType
                      && (PulseWidthType == PulseWidthType.Auto ||
                          Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, 1e-14));

            isEqual = isEqual
                && AScanSynchronization == other.AScanSynchronization
                && Equals(CalibrationState, other.CalibrationState)
                && Alarms.SequenceEqual(other.Alarms)
                && IsAutoNumberOfPoints == other.IsAutoNumberOfPoints
                && Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter,
                    1e-14)
                && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, 1e-14);

            // HasAReferenceGain already had to match, so this runs only when both are true; when
            // both are false, the stored ReferenceGain values are ignored.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isEqual = isEqual && Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }
            // This group's first non-null beam setup picks the branch. It is compared with the
            // same kind on the other group, and the other three on this group must be null.
            // Example: a group holding only a linear setup skips the first two branches and
            // compares LinearBeamSetup.Equals(other.LinearBeamSetup).
            if (ConventionalBeamSetup != null)
            {
                isEqual = isEqual && ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                isEqual = isEqual && SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                isEqual = isEqual && SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                isEqual = isEqual && ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                isEqual = isEqual && LinearBeamSetup.Equals(other.LinearBeamSetup);
                isEqual = isEqual && ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                isEqual = isEqual && CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                isEqual = isEqual && ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                isEqual &= other.ConventionalBeamSetup == null &&
                           other.SectorialBeamSetup == null &&
                           other.LinearBeamSetup == null &&
                           other.CompoundBeamSetup == null;
            }

            // True only if the list check, every scalar check and the applicable conditional
            // checks all passed.
            return isEqual;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }

        /// <summary>
        /// Default object hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
