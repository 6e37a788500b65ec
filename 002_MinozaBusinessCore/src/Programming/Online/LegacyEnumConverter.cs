/*
 * Converts enum values in both directions between the legacy facade's enums and the business
 * model's enums for receiver mode, gate measurement and peak modes, rectification, filter type,
 * wave type and beam formation. Each method is a single switch with no shared state, so the
 * methods can be called in any order. Each method maps the values it lists and throws
 * NotSupportedException for any other value. Where both directions exist, the
 * legacy-to-business-to-legacy trip returns the starting value. Beam formation is the exception on
 * the business side, because several business values collapse onto one legacy value. Filter type
 * has only the legacy-to-business direction, and wave type has only the business-to-legacy
 * direction.
 */
using System;
using LegacyFacadeCLI;
using LegacyFacadeEnums = LegacyFacadeCLI.LegacyFacadeEnums;

namespace Minoza.BusinessCore.Programming.Online
{
    /// <summary>
    /// Holds no fields. Only the two receiver-mode methods are extension methods, so they can be
    /// written as mode.GetBusinessTransceiverMode(). The rest must be called through the class
    /// name, as LegacyProbeConverter does for wave type.
    /// </summary>
    internal static class LegacyEnumConverter
    {
        /// <summary>
        /// Convert a LegacyFacade.ReceiverMode to the equivalent Minoza.Model.UltrasoundTechnology.TransceiverMode
        /// </summary>
        /// <param name="legacyReceiverMode">The LegacyFacadeCLI.LegacyFacadeEnums.ReceiverMode to convert</param>
        /// <returns>The equivalent Minoza.Model.UltrasoundTechnology.TransceiverMode</returns>
        public static Minoza.Model.UltrasoundTechnology.TransceiverMode GetBusinessTransceiverMode(this LegacyFacadeEnums.ReceiverMode legacyReceiverMode)
        {
            // The three legacy receiver modes map one-to-one onto business modes, and
            // GetLegacyReceiverMode holds the same three pairs in reverse. For example,
            // PITCH_CATCH becomes PitchCatch and then PITCH_CATCH again.
            switch (legacyReceiverMode)
            {
                // WEDGE_DELAY is paired with ThroughTransmission here and in the reverse method.
                // Changing either pairing alone would make a round trip return a different mode.
                case LegacyFacadeEnums.ReceiverMode.WEDGE_DELAY:
                    return Minoza.Model.UltrasoundTechnology.TransceiverMode.ThroughTransmission;
                case LegacyFacadeEnums.ReceiverMode.PITCH_CATCH:
                    return Minoza.Model.UltrasoundTechnology.TransceiverMode.PitchCatch;
                case LegacyFacadeEnums.ReceiverMode.PULSE_ECHO:
                    return Minoza.Model.UltrasoundTechnology.TransceiverMode.PulseEcho;
                // Any other value throws with no message, including an integer cast to the enum
                // outside its named members.
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert a TransceiverMode to the equivalent LegacyFacade.ReceiverMode
        /// </summary>
        /// <param name="businessTransceiverMode">The Minoza.Model.UltrasoundTechnology.TransceiverMode to convert</param>
        /// <returns>The equivalent LegacyFacadeCLI.LegacyFacadeEnums.ReceiverMode</returns>
        public static LegacyFacadeEnums.ReceiverMode GetLegacyReceiverMode(this Minoza.Model.UltrasoundTechnology.TransceiverMode businessTransceiverMode)
        {
            // This is the exact inverse of GetBusinessTransceiverMode, so a business mode sent to
            // the legacy side and read back is unchanged.
            switch (businessTransceiverMode)
            {
                case Minoza.Model.UltrasoundTechnology.TransceiverMode.ThroughTransmission:
                    return LegacyFacadeEnums.ReceiverMode.WEDGE_DELAY;
                case Minoza.Model.UltrasoundTechnology.TransceiverMode.PitchCatch:
                    return LegacyFacadeEnums.ReceiverMode.PITCH_CATCH;
                case Minoza.Model.UltrasoundTechnology.TransceiverMode.PulseEcho:
                    return LegacyFacadeEnums.ReceiverMode.PULSE_ECHO;
                // A business transceiver mode with no legacy pair throws rather than falling back
                // to a default mode.
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert a LegacyFacade.GateMeasurementMode to the equivalent Minoza.Model.UltrasoundTechnology.Gate.GateEventType
        /// </summary>
        /// <param name="legacyGateMeasurementMode">The LegacyFacade.GateMeasurementMode to convert</param>
        /// <returns>The equivalent Minoza.Model.UltrasoundTechnology.Gate.GateEventType</returns>
        public static Minoza.Model.UltrasoundTechnology.Gate.GateEventType GetBusinessGateEventType(LegacyFacadeEnums.GateMeasurementMode legacyGateMeasurementMode)
        {
            // Only two legacy measurement modes are known. EDGE becomes the Crossing event type
            // and PEAK becomes Peak, and any other mode throws.
            switch (legacyGateMeasurementMode)
            {
                case LegacyFacadeEnums.GateMeasurementMode.EDGE:
                    return Minoza.Model.UltrasoundTechnology.Gate.GateEventType.Crossing;
                case LegacyFacadeEnums.GateMeasurementMode.PEAK:
                    return Minoza.Model.UltrasoundTechnology.Gate.GateEventType.Peak;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert an Minoza.Model.UltrasoundTechnology.Gate.GateEventType to the equivalent LegacyFacade.GateMeasurementMode
        /// </summary>
        /// <param name="businessGateEventType">The Minoza.Model.UltrasoundTechnology.Gate.GateEventType to convert</param>
        /// <returns>The equivalent LegacyFacade.GateMeasurementMode</returns>
        public static LegacyFacadeEnums.GateMeasurementMode GetLegacyGateMeasurementMode(Minoza.Model.UltrasoundTechnology.Gate.GateEventType businessGateEventType)
        {
            // This mirrors GetBusinessGateEventType pair for pair. Adding an event type on one
            // side needs the matching case on the other side to keep round trips working.
            switch (businessGateEventType)
            {
                case Minoza.Model.UltrasoundTechnology.Gate.GateEventType.Crossing:
                    return LegacyFacadeEnums.GateMeasurementMode.EDGE;
                case Minoza.Model.UltrasoundTechnology.Gate.GateEventType.Peak:
                    return LegacyFacadeEnums.GateMeasurementMode.PEAK;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert a LegacyFacade.GatePeakMode to the equivalent Minoza.Model.UltrasoundTechnology.Gate.GatePeakType
        /// </summary>
        /// <param name="legacyGatePeakMode">The LegacyFacade.GatePeakMode to convert</param>
        /// <returns>The equivalent Minoza.Model.UltrasoundTechnology.Gate.GatePeakType</returns>
        public static Minoza.Model.UltrasoundTechnology.Gate.GatePeakType GetBusinessGatePeakType(LegacyFacadeEnums.GatePeakMode legacyGatePeakMode)
        {
            // ABSOLUTE_PEAK maps to Highest and EX_IF_PEAK maps to First. GetLegacyGatePeakMode
            // reverses both, so for example First goes to EX_IF_PEAK and back to First.
            switch (legacyGatePeakMode)
            {
                case LegacyFacadeEnums.GatePeakMode.ABSOLUTE_PEAK:
                    return Minoza.Model.UltrasoundTechnology.Gate.GatePeakType.Highest;
                case LegacyFacadeEnums.GatePeakMode.EX_IF_PEAK:
                    return Minoza.Model.UltrasoundTechnology.Gate.GatePeakType.First;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert an Minoza.Model.UltrasoundTechnology.Gate.GatePeakType to the equivalent LegacyFacade.GatePeakMode
        /// </summary>
        /// <param name="businessGatePeakType">The Minoza.Model.UltrasoundTechnology.Gate.GatePeakType to convert</param>
        /// <returns>The equivalent LegacyFacade.GatePeakMode</returns>
        public static LegacyFacadeEnums.GatePeakMode GetLegacyGatePeakMode(Minoza.Model.UltrasoundTechnology.Gate.GatePeakType businessGatePeakType)
        {
            // A business peak type outside Highest and First throws NotSupportedException.
            switch (businessGatePeakType)
            {
                case Minoza.Model.UltrasoundTechnology.Gate.GatePeakType.Highest:
                    return LegacyFacadeEnums.GatePeakMode.ABSOLUTE_PEAK;
                case Minoza.Model.UltrasoundTechnology.Gate.GatePeakType.First:
                    return LegacyFacadeEnums.GatePeakMode.EX_IF_PEAK;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert a LegacyFacade.Rectification to the equivalent Minoza.Model.UltrasoundTechnology.RectificationType
        /// </summary>
        /// <param name="legacyRectification">The LegacyFacade.Rectification to convert</param>
        /// <returns>The equivalent Minoza.Model.UltrasoundTechnology.RectificationType</returns>
        public static Minoza.Model.UltrasoundTechnology.RectificationType GetBusinessRectificationType(LegacyFacadeEnums.Rectification legacyRectification)
        {
            // All four legacy rectifications map one-to-one, and GetLegacyRectification holds the
            // same four pairs reversed.
            switch (legacyRectification)
            {
                case LegacyFacadeEnums.Rectification.Positive:
                    return Minoza.Model.UltrasoundTechnology.RectificationType.PositiveHalfWave;
                case LegacyFacadeEnums.Rectification.Negative:
                    return Minoza.Model.UltrasoundTechnology.RectificationType.NegativeHalfWave;
                case LegacyFacadeEnums.Rectification.Absolute:
                    return Minoza.Model.UltrasoundTechnology.RectificationType.Absolute;
                // Radio_frequency is paired with NoRectification, meaning the unrectified signal.
                // The reverse method sends NoRectification back to Radio_frequency.
                case LegacyFacadeEnums.Rectification.Radio_frequency:
                    return Minoza.Model.UltrasoundTechnology.RectificationType.NoRectification;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert an Minoza.Model.UltrasoundTechnology.RectificationType to the equivalent LegacyFacade.Rectification
        /// </summary>
        /// <param name="businessRectificationType">The Minoza.Model.UltrasoundTechnology.RectificationType to convert</param>
        /// <returns>The equivalent LegacyFacade.Rectification</returns>
        public static LegacyFacadeEnums.Rectification GetLegacyRectification(Minoza.Model.UltrasoundTechnology.RectificationType businessRectificationType)
        {
            // This is the inverse of GetBusinessRectificationType. A business rectification with
            // no legacy pair throws.
            switch (businessRectificationType)
            {
                case Minoza.Model.UltrasoundTechnology.RectificationType.PositiveHalfWave:
                    return LegacyFacadeEnums.Rectification.Positive;
                case Minoza.Model.UltrasoundTechnology.RectificationType.NegativeHalfWave:
                    return LegacyFacadeEnums.Rectification.Negative;
                case Minoza.Model.UltrasoundTechnology.RectificationType.Absolute:
                    return LegacyFacadeEnums.Rectification.Absolute;
                case Minoza.Model.UltrasoundTechnology.RectificationType.NoRectification:
                    return LegacyFacadeEnums.Rectification.Radio_frequency;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert a LegacyFacade.FilterType to the equivalent Minoza.Model.Filter.FilterType
        /// </summary>
        /// <param name="legacyFilterType">The LegacyFacade.FilterType to convert</param>
        /// <returns>The equivalent Minoza.Model.Filter.FilterType</returns>
        public static Minoza.Model.Filter.FilterType GetBusinessFilterType(LegacyFacadeEnums.FilterType legacyFilterType)
        {
            // Only the legacy-to-business direction is defined for filters. SMOOTHING becomes
            // None, so a business None cannot be turned back into SMOOTHING by this class.
            switch (legacyFilterType)
            {
                case LegacyFacadeEnums.FilterType.SMOOTHING:
                    return Minoza.Model.Filter.FilterType.None;
                case LegacyFacadeEnums.FilterType.LOW_PASS:
                    return Minoza.Model.Filter.FilterType.LowPass;
                case LegacyFacadeEnums.FilterType.HIGH_PASS:
                    return Minoza.Model.Filter.FilterType.HighPass;
                case LegacyFacadeEnums.FilterType.BAND_PASS:
                    return Minoza.Model.Filter.FilterType.BandPass;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert an Minoza.Model.UltrasoundTechnology.WaveType to the equivalent LegacyFacade.WaveType
        /// </summary>
        /// <param name="businessWaveType">The Minoza.Model.UltrasoundTechnology.WaveType to convert</param>
        /// <returns>The equivalent LegacyFacadeCLI.LegacyFacadeEnums.WaveType</returns>
        public static LegacyFacadeEnums.WaveType GetLegacyWaveType(Minoza.Model.UltrasoundTechnology.WaveType businessWaveType)
        {
            // Only the business-to-legacy direction exists for wave types, so no round trip has to
            // hold. No business value is sent as LONGITUDINAL or CREEPING.
            switch (businessWaveType)
            {
                // Business Longitudinal is sent under the legacy COMPRESSION name.
                // LegacyProbeConverter routes conventional wedge wave types through here, so any
                // other business wave type makes that wedge creation throw.
                case Minoza.Model.UltrasoundTechnology.WaveType.Longitudinal:
                    return LegacyFacadeEnums.WaveType.COMPRESSION;
                case Minoza.Model.UltrasoundTechnology.WaveType.Shear:
                    return LegacyFacadeEnums.WaveType.Shear;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert a LegacyFacade.BeamFormationType to the equivalent Minoza.Model.UltrasoundTechnology.FormationType
        /// </summary>
        /// <param name="legacyBeamFormationType">The LegacyFacade.BeamFormationType to convert</param>
        /// <returns>The equivalent Minoza.Model.UltrasoundTechnology.FormationType</returns>
        public static Minoza.Model.UltrasoundTechnology.FormationType GetBusinessBeamFormationType(LegacyFacadeEnums.BeamFormationType legacyBeamFormationType)
        {
            // The four legacy beam formations each map to a distinct business formation. A legacy
            // value converted to business and back is therefore unchanged.
            switch (legacyBeamFormationType)
            {
                case LegacyFacadeEnums.BeamFormationType.FOCAL_TIME:
                    return Minoza.Model.UltrasoundTechnology.FormationType.Conventional;
                case LegacyFacadeEnums.BeamFormationType.FOCAL_LAW:
                    return Minoza.Model.UltrasoundTechnology.FormationType.Custom;
                case LegacyFacadeEnums.BeamFormationType.LINEAR_COMBINATION:
                    return Minoza.Model.UltrasoundTechnology.FormationType.Compound;
                case LegacyFacadeEnums.BeamFormationType.LINEAR_SWEEP:
                    return Minoza.Model.UltrasoundTechnology.FormationType.Linear;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Convert an Minoza.Model.UltrasoundTechnology.FormationType to the equivalent LegacyFacade.BeamFormationType
        /// </summary>
        /// <param name="businessBeamFormationType">The Minoza.Model.UltrasoundTechnology.FormationType to convert</param>
        /// <returns>The equivalent LegacyFacade.BeamFormationType</returns>
        public static LegacyFacadeEnums.BeamFormationType GetLegacyBeamFormationType(Minoza.Model.UltrasoundTechnology.FormationType businessBeamFormationType)
        {
            // Business-to-legacy is many-to-one. Sectorial goes to FOCAL_LAW and then back as
            // Custom, so a business value does not always survive a round trip.
            switch (businessBeamFormationType)
            {
                case Minoza.Model.UltrasoundTechnology.FormationType.Conventional:
                    return LegacyFacadeEnums.BeamFormationType.FOCAL_TIME;
                case Minoza.Model.UltrasoundTechnology.FormationType.Custom:
                case Minoza.Model.UltrasoundTechnology.FormationType.Sectorial:
                case Minoza.Model.UltrasoundTechnology.FormationType.LateralSectorial:
                    // Custom, Sectorial and LateralSectorial all become FOCAL_LAW, and the legacy
                    // side cannot tell them apart.
                    return LegacyFacadeEnums.BeamFormationType.FOCAL_LAW;
                case Minoza.Model.UltrasoundTechnology.FormationType.Compound:
                case Minoza.Model.UltrasoundTechnology.FormationType.LinearAtZero:
                    // Compound and LinearAtZero share LINEAR_COMBINATION, which reads back as
                    // Compound.
                    return LegacyFacadeEnums.BeamFormationType.LINEAR_COMBINATION;
                case Minoza.Model.UltrasoundTechnology.FormationType.Linear:
                    return LegacyFacadeEnums.BeamFormationType.LINEAR_SWEEP;
                // A business formation not listed above throws NotSupportedException.
                default:
                    throw new NotSupportedException();
            }
        }

    }
}
