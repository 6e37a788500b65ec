using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Alarm;
using BusinessSetupHistory.V1_0R8.Setup.Calibration;
using BusinessSetupHistory.V1_0R8.Setup.Conventional;
using BusinessSetupHistory.V1_0R8.Setup.Enums;
using BusinessSetupHistory.V1_0R8.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// Class to describe the <see cref="ContextGroup"/>.
    /// This is the top node of a test configuration, contrains one or more groups of acquisition datas and parameters.
    /// </summary>
    public class ContextGroupSetup : System.IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Get the id in the setup.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Get the total gain(dB).
        /// </summary>
        public double Gain;

        /// <summary>
        /// Get whether the reference gain has a value or not.
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// Get the reference gain(dB).
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// Gets the start point of the ascan.
        /// </summary>
        public long AScanStart;

        /// <summary>
        /// Gets the range of the ascan.
        /// </summary>
        public long AScanRange;

        /// <summary>
        /// Get the extra ascan range type.
        /// </summary>
        public AscanExtraRangeType AScanExtraRangeType;

        /// <summary>
        /// Get the initial value of the acquisition delay between trigger and sampling in seconds.
        /// This value is the general delay that might be used by a receiver probe hardware setup.
        /// Note that it does not represent an informational quantity provided by the probe itself since this
        /// is not integrated within any hardware, this represents how the user wants the system to behave.
        /// </summary>
        public double WedgeDelay;

        /// <summary>
        /// Sound velocity in m/s.
        /// </summary>
        public double SoundVelocity;

        /// <summary>
        /// Pulse width(ns).
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Sampling rejection threshold in percentage[0-1].
        /// </summary>
        public double RejectionLevel;

        /// <summary>
        /// modulus reference in percentage [0.0] or [100 %percent]
        /// </summary>
        public double ReferenceAmplitude;

        /// <summary>
        /// Get the number points.
        /// </summary>
        public uint AScanPointQuantity;

        /// <summary>
        /// Whether the video filter is enabled.
        /// </summary>
        public bool IsVideoFilterEnabled;

        /// <summary>
        /// Averaging quantity for Ascan acquisition.
        /// Starting at 1, which means no averaging.
        /// </summary>
        public uint AveragingFactor;

        /// <summary>
        /// Operating mode of the two transducer signal acquisition system.
        /// Either pulse-echo or pitch-catch.
        /// </summary>
        public TransceiverMode TransceiverMode;

        /// <summary>
        /// Get whether the rectification method.
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// Wave type: either longitudinal or shear.
        /// </summary>
        public WaveType WaveType;

        /// <summary>
        /// Get the technology of this ContextGroup.
        /// </summary>
        public Technology GroupTechnology;

        /// <summary>
        /// Get the connection identifier associated to this context group.
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Get the connector technology.
        /// </summary>
        public Technology ConnectorTechnology;

        /// <summary>
        /// Get/Set the CBF setup.
        /// This is applicable only when BeamFormationType should be Conventional.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        /// <summary>
        /// Get/Set the sectorial beam setup.
        /// This is applicable only when BeamFormationType should be either Sectorial or LinearScan.
        /// </summary>
        public SectorialBeamFormationSetup SectorialBeamSetup;

        /// <summary>
        /// Get/Set the linear beam setup.
        /// This is applicable only when BeamFormationType should be either Linear or LinearScan.
        /// </summary>
        public LinearBeamFormationSetup LinearBeamSetup;

        /// <summary>
        /// Get/Set the compound beam setup.
        /// This is applicable only when BeamFormationType should be Compound.
        /// </summary>
        public CompoundBeamFormationSetup CompoundBeamSetup;

        /// <summary>
        /// Get/Set the type of beam formation.
        /// </summary>
        public BeamFormationType BeamFormationType;

        /// <summary>
        /// Get/Set the pulse width type.
        /// Note that this is only applicable in conventional technology.
        /// </summary>
        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Get/Set the ascan synchronization source gate id.
        /// Null means no synchronization.
        /// </summary>
        public uint? AScanSynchronization;

        /// <summary>
        /// Get/Set the calibration state setup.
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        /// <summary>
        /// Get/Set whether the number of points is automatic computed.
        /// </summary>
        public bool IsAutoNumberOfPoints;

        /// <summary>
        /// Get whether the inspection technique for ASCAN data.
        /// </summary>
        public InspectionTechnique InspectionTechnique;

        /// <summary>
        /// Get the filter of this context group.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        /// Get/Set the context setups.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        /// <summary>
        /// Get/Set the alarm setups.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        /// <inheritdoc />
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

            // Context setups are compared first and in list order, so the same contexts in a
            // different order make the groups unequal.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // AScanStart and AScanRange are whole numbers and the tolerance is far below one, so
            // in effect they must match exactly. PulseWidth counts only when the pulse width type
            // is not Auto. Both types are already required to be equal at that point, so Auto on
            // one side means Auto on both. Alarms are compared pairwise in list order, and both
            // lists must have the same length.
            var result = ID == other.ID &&
                         Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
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
                         (PulseWidthType ==PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth,other.PulseWidth,BusinessSetup.DoublePrecision))&&
                         AScanSynchronization == other.AScanSynchronization &&
                         Equals(CalibrationState,other.CalibrationState) &&
                         Alarms.SequenceEqual(other.Alarms) &&
                         IsAutoNumberOfPoints == other.IsAutoNumberOfPoints;

            // ReferenceGain is compared only when both groups have one. Because the flags already
            // had to match, a group without a reference gain ignores whatever value the field
            // still holds.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                result &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);
            }

            // Returning here skips the beam checks, which could only narrow a result that is
            // already false.
            if (!result)
            {
                return false;
            }

            // One beam setup is expected to be set. The first non-null one on this side is
            // compared with the same kind on the other side, tried in the order conventional,
            // sectorial, linear, compound. Any second non-null beam setup on this side makes the
            // result false. A null counterpart on the other side also gives false through that
            // setup's Equals.
            if (ConventionalBeamSetup != null)
            {
                result &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                result &= (SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null);
            }
            else if (SectorialBeamSetup != null)
            {
                result &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                result &= (ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null);
            }
            else if (LinearBeamSetup != null)
            {
                result &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                result &= (ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null);
            }
            else if (CompoundBeamSetup != null)
            {
                result &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                result &= (ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null);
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

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
