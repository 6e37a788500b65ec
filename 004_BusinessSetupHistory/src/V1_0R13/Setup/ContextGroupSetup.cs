/*
 * Describes one context group: acquisition settings such as gain, the A-scan window, wedge delay,
 * velocity and filter, plus its ordered contexts, calibration state, alarms and one optional kind
 * of beam formation. Equals does most of the work. It first compares the context list, then folds
 * the scalar and enum settings into one flag. It adds the reference gain only when both groups
 * have one, and returns early on any mismatch. Only after that does it check the beam setup this
 * group carries. Nested parts such as contexts, the filter, alarms and beam setups are compared
 * through their own Equals.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R13.Setup.Alarm;
using BusinessSetupHistory.V1_0R13.Setup.Calibration;
using BusinessSetupHistory.V1_0R13.Setup.Conventional;
using BusinessSetupHistory.V1_0R13.Setup.Enums;
using BusinessSetupHistory.V1_0R13.Setup.FocalLaws;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// The ContextGroupSetup is defined by the data/technology the context group represents. The combination of data/technology is only allowed to occur once in a Study.
    /// </summary>
    public class ContextGroupSetup : System.IEquatable<ContextGroupSetup>
    {
        #region Attributes/initialization
        public uint ID;
        public double Gain;
        /// <summary>
        /// Gates ReferenceGain: the reference value takes part in equality only when this flag is
        /// set on both groups.
        /// </summary>
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public long AScanStart;
        public long AScanRange;
        /// <summary>
        /// Describes the method by which the a-scan is increased beyond an integer-IU range.
        /// Does not effect hardware.
        /// </summary>
        public AscanExtraRangeType AScanExtraRangeType;
        public double WedgeDelay;
        public double SoundVelocity;
        public double PulseWidth;
        public double RejectionLevel;
        public double ReferenceAmplitude;
        public uint AScanPointQuantity;
        public bool IsVideoFilterEnabled;
        public uint AveragingFactor;
        /// <summary>
        /// In pulse-echo (TransmitAndReceive) mode, the current active element initiates pulse/transmit and then returns the resulting A-Scan to the TomoLynx.
        /// In pitch-catch (Transmit and Receive seperated) mode, the current active element initiates pulse/transmit and a second aperature returns the A-Scan.
        /// </summary>
        public TransceiverMode TransceiverMode;
        public RectificationType RectificationType;
        /// <summary>
        /// Starts as a new empty filter, and Equals dereferences it without a null check, so it
        /// must not be set to null.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;
        /// <summary>
        /// Order matters, because Equals compares contexts pairwise by position.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        /// <summary>
        /// Equals expects at most one of the four beam fields to be non-null on this group. It
        /// picks the first non-null one, in the order conventional, sectorial, linear, compound.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// Nullable, so two null values count as equal and a null never equals a number.
        /// </summary>
        public uint? AScanSynchronization;
        /// <summary>
        /// Has no initializer, so it may be null. Equals uses the static object.Equals, so two null
        /// states are treated as equal.
        /// </summary>
        public CalibrationStateSetup CalibrationState;
        public List<Alarm.AlarmSetup> Alarms = new List<Alarm.AlarmSetup>();
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;
        #endregion

        #region Interface Implementations: IEquatable<ContextGroupSetup>
        public bool Equals(ContextGroupSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The context list is compared first because a mismatch there settles the result
            // without running the long field chain. Each pair of contexts is compared by
            // ContextSetup.Equals.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            bool hasSameElements;
            // Both Alarms lists must match in length and element by element, in order. PulseWidth
            // is skipped only when the width types match and are both Auto.
            hasSameElements =
                this.ID == other.ID &&
                Comparison.AreApproximatelyEqual(this.Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.AScanStart, other.AScanStart, (float)BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.AScanRange, other.AScanRange, (float)BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
                this.HasAReferenceGain == other.HasAReferenceGain &&
                this.AScanPointQuantity == other.AScanPointQuantity &&
                this.IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                this.AveragingFactor == other.AveragingFactor &&
                this.TransceiverMode == other.TransceiverMode &&
                this.InspectionTechnique == other.InspectionTechnique &&
                this.RectificationType == other.RectificationType &&
                this.Filter.Equals(other.Filter) &&
                this.WaveType == other.WaveType &&
                this.GroupTechnology == other.GroupTechnology &&
                this.ConnectorIdentifier == other.ConnectorIdentifier &&
                this.BeamFormationType == other.BeamFormationType &&
                this.AScanExtraRangeType == other.AScanExtraRangeType &&
                this.PulseWidthType == other.PulseWidthType &&
                ((this.PulseWidthType == PulseWidthType.Auto) || Comparison.AreApproximatelyEqual(this.PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision)) &&
                this.AScanSynchronization == other.AScanSynchronization &&
                object.Equals(this.CalibrationState, other.CalibrationState) &&
                Alarms.SequenceEqual(other.Alarms) &&
                IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision);

            // HasAReferenceGain is already required to match, so this runs only when both flags
            // are true. For example, two groups with the flag false and reference gains 3 and 5
            // still compare equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                hasSameElements &=
                    Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);
            }

            // Returning here skips the beam comparison as soon as any earlier setting differs.
            if (!hasSameElements)
            {
                return false;
            }

            // ConventionalBeamSetup.Equals returns false for a null argument, so a group with a
            // conventional beam never equals a group whose conventional beam is null.
            if (ConventionalBeamSetup != null)
            {
                hasSameElements &=
                    ConventionalBeamSetup.Equals(other.ConventionalBeamSetup) &&
                    SectorialBeamSetup == null &&
                    LinearBeamSetup == null &&
                    CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                // For example, a sectorial group is equal only when both sectorial setups are
                // equal and this group's conventional, linear and compound fields are all null.
                hasSameElements &=
                    SectorialBeamSetup.Equals(other.SectorialBeamSetup) &&
                    ConventionalBeamSetup == null &&
                    LinearBeamSetup == null &&
                    CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                hasSameElements &=
                    LinearBeamSetup.Equals(other.LinearBeamSetup) &&
                    ConventionalBeamSetup == null &&
                    SectorialBeamSetup == null &&
                    CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                hasSameElements &=
                    CompoundBeamSetup.Equals(other.CompoundBeamSetup) &&
                    ConventionalBeamSetup == null &&
                    SectorialBeamSetup == null &&
                    LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                hasSameElements &= other.ConventionalBeamSetup == null &&
                                   other.SectorialBeamSetup == null &&
                                   other.LinearBeamSetup == null &&
                                   other.CompoundBeamSetup == null;
            }

            return hasSameElements;
        }

        public override bool Equals(object other)
        {
            // The as cast turns any argument that is not a ContextGroupSetup into null, which the
            // typed overload rejects.
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
