using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R7.Setup.Alarm;
using BusinessSetupHistory.V1_0R7.Setup.Calibration;
using BusinessSetupHistory.V1_0R7.Setup.Conventional;
using BusinessSetupHistory.V1_0R7.Setup.Enums;
using BusinessSetupHistory.V1_0R7.Setup.FocalLaws;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Equality requires matching scalar settings within the shared tolerance, the contexts in the
    /// same order, the filter, the calibration state, the alarms and exactly one beam setup.
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Gets or sets the identifier for this context group
        /// </summary>
        public uint ID;
        
        /// <summary>
        /// Gets the filter applied to this context group
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        /// Gets or sets the list of configuration of each context in this context group
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        /// <summary>
        /// Gets or sets the list of alarms of this context group
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        /// <summary>
        /// Gets or sets the gain in dB
        /// </summary>
        public double Gain;

        /// <summary>
        /// Gets or sets if a reference gain is used or not
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// Gets or sets the reference gain in dB
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// Gets or sets the A-scan start time in nanoseconds
        /// The A-Scan Start value is distance or time from the front surface of the specimen to the beginning of the sample acquisition.
        /// </summary>
        public long AScanStart;

        /// <summary>
        /// Gets or sets the A-scan range in nanoseconds
        /// The A-Scan Range value is distance or time from the beginning of the sample acquisition to the space where there's not anymore sample to acquire. The sample points between A-Scan Start value and A-Scan Range value will be acquired so, the value of A-Scan Range should be longer than A-Scan Start.
        /// </summary>
        public long AScanRange;

        /// <summary>
        /// Gets or sets window expansion/compression mode. Possible values are compression/expansion or no extra range.
        /// </summary>
        public AscanExtraRangeType AScanExtraRangeType;

        /// <summary>
        /// Gets or sets the duration for the sound wave to cross in one direction the path
        /// from the acquisition material of the probe to the first element
        /// </summary>
        public double WedgeDelay;

        /// <summary>
        /// Gets or sets the sound wave velocity in meters/second
        /// </summary>
        public double SoundVelocity;

        /// <summary>
        /// Gets or sets the width of pulse in nanoseconds
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Gets or sets the rejection level in percent
        /// </summary>
        public double RejectionLevel;

        /// <summary>
        /// Gets or sets the reference amplitude in percent
        /// </summary>
        public double ReferenceAmplitude;

        /// <summary>
        /// Gets or sets the A-scan point quantity
        /// </summary>
        public uint AScanPointQuantity;

        /// <summary>
        /// Gets or sets if a video filter is enabled or not
        /// </summary>
        public bool IsVideoFilterEnabled;

        /// <summary>
        /// Gets or sets the averaging factor
        /// </summary>
        public uint AveragingFactor;

        /// <summary>
        /// Gets or sets the transceiver mode
        /// </summary>
        public TransceiverMode TransceiverMode;

        /// <summary>
        /// Gets or sets the rectification
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// Gets or sets the wave type
        /// </summary>
        public WaveType WaveType;

        /// <summary>
        /// Gets the technology
        /// </summary>
        public Technology GroupTechnology;

        /// <summary>
        /// Gets or sets the connector identifier.
        /// for phased array and dual probe connector this is the identifier of the connector containing the transmitter.
        /// For multiplex this is the identifier of the connector containing the first element group of the multiplexer
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Gets the technology of the connector identified by ConnectorIdentifier
        /// </summary>
        public Technology ConnectorTechnology;

        /// <summary>
        /// Gets the beam setup for conventional technology
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        /// <summary>
        /// Gets the beam setup for scanning beam formation
        /// </summary>
        public SectorialBeamFormationSetup SectorialBeamSetup;

        /// <summary>
        /// Gets the beam setup of linear beam formation
        /// </summary>
        public LinearBeamFormationSetup LinearBeamSetup;

        /// <summary>
        /// Gets the beam setup of compound beam formation
        /// </summary>
        public CompoundBeamFormationSetup CompoundBeamSetup;

        /// <summary>
        /// Gets the beam formation type
        /// </summary>
        public BeamFormationType BeamFormationType;

        /// <summary>
        /// Gets or sets the pulse width type
        /// </summary>
        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Gets or sets the A-scan synchronization as a gate identifier
        /// </summary>
        public uint? AScanSynchronization;

        /// <summary>
        /// Gets or sets the calibration state
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        /// <summary>
        /// Gets or sets the auto ascan saturation
        /// </summary>
        public bool IsAutoNumberOfPoints;

        /// <summary>
        /// Gets or sets the inspection technique
        /// </summary>
        public InspectionTechnique InspectionTechnique;

        /// <inheritdoc />
        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // check equality of all contexts
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
                return false;

            // The long A-scan start and range are converted to double for the tolerant comparison.
            // PulseWidth is skipped when this side is Auto. PulseWidthType must also match, so the
            // skip only applies when both sides are Auto. CalibrationState uses static Equals, so
            // two null states match. Alarms must have the same count and match item by item in
            // the same order.
            bool result = ID == other.ID &&
                          Math.Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                          Math.Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                          Math.Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                          Math.Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                          Math.Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                          // ignore PulseWidth checking if auto pulse width is selected
                          (PulseWidthType == PulseWidthType.Auto ||
                           Math.Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision)) &&
                          Math.Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                          Math.Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
                          HasAReferenceGain == other.HasAReferenceGain &&
                          AScanPointQuantity == other.AScanPointQuantity &&
                          IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                          AveragingFactor == other.AveragingFactor &&
                          TransceiverMode == other.TransceiverMode &&
                          InspectionTechnique == other.InspectionTechnique &&
                          RectificationType == other.RectificationType && Filter.Equals(other.Filter) &&
                          WaveType == other.WaveType && 
                          GroupTechnology == other.GroupTechnology &&
                          ConnectorIdentifier == other.ConnectorIdentifier &&
                          BeamFormationType == other.BeamFormationType &&
                          AScanExtraRangeType == other.AScanExtraRangeType &&
                          PulseWidthType == other.PulseWidthType &&
                          AScanSynchronization == other.AScanSynchronization && 
                          Equals(CalibrationState, other.CalibrationState) &&
                          Alarms.SequenceEqual(other.Alarms) && 
                          IsAutoNumberOfPoints == other.IsAutoNumberOfPoints;

            // check equality of reference gain only if reference gain flag is true
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                // ReferenceGain counts only when both sides have the flag set. HasAReferenceGain
                // is already required to match, so the stored value of an unused reference gain
                // never causes inequality.
                result = result && Math.Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);
            }

            // Return before the beam checks once any scalar, filter or alarm differs.
            if (!result)
                return false;

            //check beam offset configuration
            if (ConventionalBeamSetup != null)
            {
                // The first non-null beam setup on this instance picks the branch. The other three
                // must then be null here, so a group holding two beam setups never equals a
                // separate copy of itself. On the other instance only the matching beam setup is
                // compared.
                result = result && ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                result = result && SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                result = result && SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                result = result && ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                result = result && LinearBeamSetup.Equals(other.LinearBeamSetup);
                result = result && ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                result = result && CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                result = result && ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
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

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
