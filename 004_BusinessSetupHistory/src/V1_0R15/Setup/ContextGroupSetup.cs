using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// One signal group: its acquisition settings, per-beam contexts, alarms and a single beam
    /// formation setup.
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Equal only when the field values match within DoublePrecision and both sides use the
        /// same single beam formation setup.
        /// </summary>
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

            // First, we are comparing the context setups to avoid comparison, because it is iterative.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // PulseWidth counts only when the types match and are not Auto. Alarms are compared
            // pairwise and both lists must have the same length.
            // A null CalibrationState or AScanSynchronization equals only another null.
            var result = ID == other.ID &&
                Gain.AreApproximatelyEqual(other.Gain, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                WedgeDelay.AreApproximatelyEqual(other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                SoundVelocity.AreApproximatelyEqual(other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                RejectionLevel.AreApproximatelyEqual(other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                ReferenceAmplitude.AreApproximatelyEqual(other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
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
                (PulseWidthType == Enums.PulseWidthType.Auto || PulseWidth.AreApproximatelyEqual(other.PulseWidth, BusinessSetup.DoublePrecision)) &&
                AScanSynchronization == other.AScanSynchronization &&
                Equals(CalibrationState, other.CalibrationState) &&
                Alarms.SequenceEqual(other.Alarms) &&
                IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                SmoothingFilter.AreApproximatelyEqual(other.SmoothingFilter, BusinessSetup.DoublePrecision) &&
                SoftGain.AreApproximatelyEqual(other.SoftGain, BusinessSetup.DoublePrecision);

            // HasAReferenceGain must already match above, so ReferenceGain is checked only when
            // both sides have one. Otherwise its value is ignored.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                result &= ReferenceGain.AreApproximatelyEqual(other.ReferenceGain, BusinessSetup.DoublePrecision);
            }

            // We want to make sure that all fields are set in the same way and also that all field values are the
            // same in both of the setup objects. If for example the ConventionalBeamSetup is not null in setup1 and
            // null in setup2, then they are not equal.
            if (ConventionalBeamSetup != null)
            {
                // This side must carry exactly one beam setup. The one present is compared with
                // the same kind on the other side, and a second non-null kind on this side makes
                // the result false.
                result &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                result &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                result &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                result &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                result &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                result &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                result &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                result &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                result &= other.ConventionalBeamSetup == null &&
                          other.SectorialBeamSetup == null &&
                          other.LinearBeamSetup == null &&
                          other.CompoundBeamSetup == null;
            }

            return result;
        }

        public override bool Equals(object other)
        {
            // Non-ContextGroupSetup arguments become null and compare unequal.
            return this.Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        public uint ID;

        /// <summary>
        /// Gets or sets the gain applied to the signal
        /// </summary>        
        public double Gain;

        /// <summary>
        /// Gets a value indicating whether the hardware has a reference gain
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// Gets or sets the reference gain
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// Gets or sets the software gain
        /// </summary>
        public double SoftGain;

        /// <summary>
        /// Gets or sets the ascan start
        /// </summary>
        public long AScanStart;

        /// <summary>
        /// Gets or sets the ascan range
        /// </summary>       
        public long AScanRange;

        /// <summary>
        /// Gets or sets the extra range managment (zoom or accumulation)
        /// </summary>
        public Enums.AscanExtraRangeType AScanExtraRangeType;

        /// <summary>
        /// Gets or sets the wedge delay
        /// </summary>        
        public double WedgeDelay;

        /// <summary>
        /// Gets or sets the sound velocity
        /// </summary>       
        public double SoundVelocity;

        /// <summary>
        /// Gets the pulse width
        /// </summary>       
        public double PulseWidth;

        /// <summary>
        /// Gets or sets the rejection
        /// </summary>
        public double RejectionLevel;

        /// <summary>
        /// Gets or sets the reference of 80% Full Screen Height (dB)
        /// </summary>
        public double ReferenceAmplitude;

        /// <summary>
        /// Gets or sets the A-Scan point quantity
        /// </summary>
        public uint AScanPointQuantity;

        /// <summary>
        /// Gets or sets a value indicating whether the Video filter is enabled
        /// </summary>
        public bool IsVideoFilterEnabled;

        /// <summary>
        /// Gets or sets the Averaging Factor
        /// </summary>
        public uint AveragingFactor;

        /// <summary>
        /// Gets or sets the pulser-receiver mode
        /// </summary>
        public Enums.TransceiverMode TransceiverMode;

        /// <summary>
        /// Gets or sets the Rectification mode
        /// </summary>
        public Enums.RectificationType RectificationType;

        /// <summary>
        /// Gets or sets the Filter configuration.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        /// Gets or sets the wave type
        /// </summary>
        public Enums.WaveType WaveType;

        /// <summary>
        /// Gets or sets the group technology
        /// </summary>
        public Enums.Technology GroupTechnology;

        /// <summary>
        /// Gets or sets the list of Context setups
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        /// <summary>
        /// Gets or sets the connector identifier
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Gets or sets the connector technology
        /// </summary>
        public Enums.Technology ConnectorTechnology;

        /// <summary>
        /// Gets or sets the Conventional Beam setup
        /// </summary>
        public Conventional.ConventionalBeamSetup ConventionalBeamSetup;
        
        /// <summary>
        /// Gets or sets the Sectorial Beam Formation setup
        /// </summary>
        public FocalLaws.SectorialBeamFormationSetup SectorialBeamSetup;
        
        /// <summary>
        /// Gets or sets the Linear Beam Formation setup
        /// </summary>
        public FocalLaws.LinearBeamFormationSetup LinearBeamSetup;

        /// <summary>
        /// Gets or sets the Compound Beam Formation setup
        /// </summary>
        public FocalLaws.CompoundBeamFormationSetup CompoundBeamSetup;

        /// <summary>
        /// Gets or sets the beam formation type.
        /// </summary>
        public Enums.BeamFormationType BeamFormationType;

        /// <summary>
        /// Is the pulseWidth auto or not
        /// </summary>
        public Enums.PulseWidthType PulseWidthType;

        /// <summary>
        /// AScan synchronization
        /// </summary>
        public uint? AScanSynchronization;

        /// <summary>
        /// Calibration State setup
        /// </summary>
        public Calibration.CalibrationStateSetup CalibrationState;
        
        /// <summary>
        /// Gets or sets the list of alarm setups
        /// </summary>
        public List<Alarm.AlarmSetup> Alarms = new List<Alarm.AlarmSetup>();

        /// <summary>
        /// Gets or sets if the number of points is auto or not
        /// </summary>
        public bool IsAutoNumberOfPoints;

        /// <summary>
        /// Gets or sets the inspection technique
        /// </summary>
        public Enums.InspectionTechnique InspectionTechnique;

        /// <summary>
        /// Gets or sets the Smoothing filter value
        /// </summary>
        public double SmoothingFilter;
    }
}
