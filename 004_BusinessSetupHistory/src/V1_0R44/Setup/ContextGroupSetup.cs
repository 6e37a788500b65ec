using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Calibration;
using BusinessSetupHistory.V1_0R44.Setup.Conventional;
using BusinessSetupHistory.V1_0R44.Setup.Enums;
using BusinessSetupHistory.V1_0R44.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    /// <summary>
    ///     This structure contains the software setup for part of a channel in the context of a standard inspection.
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        /// <summary>
        ///     Gets or sets the ID of the ContextGroupSetup beginning by 1.
        /// </summary>
        public uint ID;

        /// <summary>
        ///     Gets or sets the gain without an offset of the system
        /// </summary>
        public double Gain;

        /// <summary>
        ///     Gets or sets the status of the reference gain parameters (<see cref="ReferenceGain" />) of the system
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        ///     Gets or sets the reference gain of the current standard context group.
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        ///     Gets or sets the ratio used for the categorisation of indications depending of their amplitude. Must be between 0.0
        ///     and 1.0.
        /// </summary>
        public double SoftGain;

        /// <summary>
        ///     Gets or sets the time (in ns) of the first signal to acquire
        /// </summary>
        public long AScanStart;

        /// <summary>
        ///     Gets or sets the programmed AScanStart for consulting.
        /// </summary>
        public long ProgrammedAScanStart;

        /// <summary>
        ///     Gets or sets the duration (in ns) of the acquired signals
        /// </summary>
        public long AScanRange;

        /// <summary>
        ///     Gets or sets the programmed AScanRange for consulting.
        /// </summary>
        public long ProgrammedAScanRange;

        /// <summary>
        ///     Gets or sets the extra acquisition range type
        /// </summary>
        public AscanExtraRangeType AScanExtraRangeType;

        /// <summary>
        ///     Gets or sets the wedge delay (in seconds) over the reference material.
        /// </summary>
        /// <remarks>
        ///     WedgeDelay is the time taken by the L wave to come back at the transducer after having been excited.
        /// </remarks>
        public double WedgeDelay;

        /// <summary>
        ///     Gets or sets the sound velocity (in m/s) of the ultrasound wave in the specimen (all channels this context group)
        /// </summary>
        public double SoundVelocity;

        /// <summary>
        ///     Gets or sets the width of the pulse in seconds
        /// </summary>
        public double PulseWidth;

        /// <summary>
        ///     Gets or sets the rejection level
        ///     in percents between [1 .. 100] percent of the screen height
        /// </summary>
        public double RejectionLevel;

        /// <summary>
        ///     Gets or sets the reference amplitude
        /// </summary>
        public double ReferenceAmplitude;

        /// <summary>
        ///     Gets or sets the number of points in the AScan signal.
        /// </summary>
        public uint AScanPointQuantity;

        /// <summary>
        ///     Gets or sets the presence of a video filtering after the rectification of the ultrasonic signal
        /// </summary>
        public bool IsVideoFilterEnabled;

        /// <summary>
        ///     Gets or sets the averaging factor for acquisition. Must be >= 1
        /// </summary>
        public uint AveragingFactor;

        /// <summary>
        ///     Gets or sets the setup of the transceiver.
        /// </summary>
        public TransceiverMode TransceiverMode;

        /// <summary>
        ///     Gets or sets the rectification type
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        ///     Gets or sets the wave type ultrasonic wave to inject in the reference material.
        /// </summary>
        public WaveType WaveType;

        /// <summary>
        ///     Gets or sets the technology used for the acquisition of this channel
        /// </summary>
        public Technology GroupTechnology;

        /// <summary>
        ///     Gets or sets the identifier of the connector.
        /// 
        ///     This identifier should be the OSI module CAN Address,
        ///     if one instrumentation module.
        /// 
        ///     If multiple instrumentation module, the user should apply a uinque
        ///     offset pur instrumentation module.
        /// 
        ///     In current version the setup management only supports the connector 1x16:1
        ///     which corresponds to a connector identifier of 0.
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        ///     Gets or sets the technology for the connector of this channel
        /// </summary>
        public Technology ConnectorTechnology;

        /// <summary>
        ///     Gets or sets the conventional beam formation setup
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        /// <summary>
        ///     Gets or sets the sectorial beam formation setup
        /// </summary>
        public SectorialBeamFormationSetup SectorialBeamSetup;

        /// <summary>
        ///     Gets or sets the linear beam formation setup
        /// </summary>
        public LinearBeamFormationSetup LinearBeamSetup;

        /// <summary>
        ///     Gets or sets the compound beam formation setup
        /// </summary>
        public CompoundBeamFormationSetup CompoundBeamSetup;

        /// <summary>
        ///     Gets or sets the custom beam formation setup
        /// </summary>
        public CustomBeamFormationSetup CustomBeamSetup;

        /// <summary>
        ///     Gets or sets the type of the beam formation: 'CustomBeam', 'LinearBeam',...
        /// </summary>
        public BeamFormationType BeamFormationType;

        /// <summary>
        ///     Gets or sets the way the software sets the pulse width
        /// </summary>
        public PulseWidthType PulseWidthType;

        /// <summary>
        ///     Gets or sets a custom acquisition start as a percent of its acquisition start. If non-null, the custom acquisition
        ///     start is synchronized in implicit mode. If null, the custom acquisition start is synchronized in explicit mode.
        /// </summary>
        public uint? AScanSynchronization;

        /// <summary>
        ///     Gets or sets the state of the calibration process
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        /// <summary>
        ///     Gets or sets the status of the Automatic Ascan length usage
        /// </summary>
        public bool IsAutoNumberOfPoints;

        /// <summary>
        ///     Gets or sets the type of inspection (A_SCAN_RF,A_SCAN_RF_RAW, A_SCAN_RAW, A_SCAN_RECT)
        /// </summary>
        public InspectionTechnique InspectionTechnique;

        /// <summary>
        ///     Gets or sets the Filter setup
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        ///     Gets or sets the smoothing factor which can be applied to simplify the signal in measurements and refine the signal
        ///     for detection.
        /// </summary>
        public double SmoothingFilter;

        /// <summary>
        ///     Gets or sets the type of sizing
        /// </summary>
        public SizingType SizingType;

        /// <summary>
        ///     Gets or sets the compliance setup
        /// </summary>
        public ComplianceSetup ComplianceSetup;


        /// <summary>
        ///     Gets or sets the contexts of the context group
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        /// <summary>
        /// Sample bounds and time resolution of the A-scan. This may be null, and Equals treats
        /// null as equal only to null.
        /// </summary>
        public AscanSampleInformation AscanSampleInformation;

        /// <summary>
        /// Most doubles match within BusinessSetup.DoublePrecision, while IDs, counts, flags and
        /// enums must match exactly. A null argument is never equal.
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
            // Contexts are checked first, in order, using ContextSetup's Equals. SequenceEqual
            // throws ArgumentNullException if either list is null.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // PulseWidth is compared only when PulseWidthType is not Auto. The types are required
            // to be equal by then, so Auto on one side means Auto on both. ReferenceGain is
            // compared only when both sides have a reference gain. Two groups without one are
            // equal whatever ReferenceGain holds, because HasAReferenceGain must already match.
            // AScanSynchronization is a nullable comparison, so null equals only null and 50
            // differs from null. Filter must be non-null on this side. CalibrationState goes
            // through static Equals and may be null. Each beam setup and AscanSampleInformation
            // may be null, and null equals only null. ProgrammedAScanStart, ProgrammedAScanRange,
            // ConnectorTechnology and ComplianceSetup take no part in equality.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude,
                                                    BusinessSetup.DoublePrecision) && HasAReferenceGain == other.HasAReferenceGain &&
                   AScanPointQuantity == other.AScanPointQuantity && IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                   AveragingFactor == other.AveragingFactor && TransceiverMode == other.TransceiverMode && InspectionTechnique == other.InspectionTechnique &&
                   RectificationType == other.RectificationType && Filter.Equals(other.Filter) && WaveType == other.WaveType &&
                   GroupTechnology == other.GroupTechnology && ConnectorIdentifier == other.ConnectorIdentifier &&
                   BeamFormationType == other.BeamFormationType &&
                   AScanExtraRangeType == other.AScanExtraRangeType &&
                   PulseWidthType == other.PulseWidthType && (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth , other.PulseWidth, BusinessSetup.DoublePrecision)) &&
                   AScanSynchronization == other.AScanSynchronization  &&
                   Equals(CalibrationState, other.CalibrationState) && IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                   Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision) &&
                    Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, BusinessSetup.DoublePrecision) &&
                   SizingType == other.SizingType &&
                   (!this.HasAReferenceGain || !other.HasAReferenceGain || Comparison.AreApproximatelyEqual(this.ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision)) &&
                   (ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ?? other.ConventionalBeamSetup == null) &&
                   (SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ?? other.SectorialBeamSetup == null) &&
                   (LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup == null) &&
                   (CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup == null) &&
                   (CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup == null) &&
                   (AscanSampleInformation?.Equals(other.AscanSampleInformation) ?? other.AscanSampleInformation == null);
        }

        /// <summary>
        /// Null and objects that are not a ContextGroupSetup compare unequal through the typed
        /// overload.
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
