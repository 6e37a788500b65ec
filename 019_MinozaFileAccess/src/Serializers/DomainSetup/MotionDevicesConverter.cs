/*
 * Converts the business encoding setup into motion devices: one for the scan axis with id 0 and,
 * for raster inspections, one for the index axis with id 1. Each device is built by taking the
 * inspection encoder for its axis and finding the encoder setup whose Identifier equals that
 * inspection encoder's EncoderIdentifier. That encoder's type, resolution and direction are then
 * converted, together with the axis start position. Historical data placement, or an empty encoder
 * or inspection-encoder list, yields null instead of a list.
 */
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.Domain.Setup.Device;
using Minoza.Domain.Setup.Enums;
using Minoza.Domain.Setup.MotionDevice;
using Minoza.Model.Setup;
using System;
using System.Collections.Generic;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    public static class MotionDevicesConverter
    {
        public static List<MotionDevice> ConvertMotionDevices(
            BusinessSetup businessSetup,
            ModelSetup modelSetup,
            bool isHistoricalDataPlacement)
        {
            // A Motion device is created when the Encoders are Set
            if (isHistoricalDataPlacement || (businessSetup.EncodingSetup.EncoderSetups.Count == 0
                                              || businessSetup.EncodingSetup.InspectionEncoderSetups.Count == 0))
            {
                return null;
            }

            // Three or more encoder setups are rejected with an exception rather than truncated.
            if (businessSetup.EncodingSetup.EncoderSetups.Count > 2)
            {
                throw new ArgumentOutOfRangeException("Only one or two encoders are supported");
            }

            if (businessSetup.EncodingSetup.InspectionEncoderSetups.Count < 1)
            {
                throw new ArgumentOutOfRangeException("Only one or two InspectionEncoderSetup are supported");
            }

            List<MotionDevice> motionDevices = new List<MotionDevice>();

            // Scan
            {
                // The scan inspection encoder's EncoderIdentifier picks the encoder setup; if no
                // encoder setup carries that identifier, no scan device is added.
                InspectionEncoderSetup scanInspEncoder = businessSetup.EncodingSetup.InspectionEncoderSetups.Find(
                    e => e.Axis == EncoderAxis.Scan);
                EncoderSetup scanEncoder = businessSetup.EncodingSetup.EncoderSetups.Find(
                    e => e.Identifier == scanInspEncoder.EncoderIdentifier);

                if (scanEncoder != null)
                {
                    motionDevices.Add(
                        new MotionDevice
                        {
                            id = 0,
                            name = modelSetup.EncoderPresetSetup.PresetId.ToString(),
                            encoder = ConvertEncoder(businessSetup, scanEncoder, scanInspEncoder.Axis),
                        });
                }
            }

            // Index 
            if (businessSetup.EncodingSetup.InspectionType == InspectionType.Raster)
            {
                InspectionEncoderSetup indexInspEncoder = businessSetup.EncodingSetup.InspectionEncoderSetups.Find(
                    e => e.Axis == EncoderAxis.Index);
                EncoderSetup indexEncoder = businessSetup.EncodingSetup.EncoderSetups.Find(
                    e => e.Identifier == indexInspEncoder.EncoderIdentifier);

                if (indexEncoder != null)
                {
                    motionDevices.Add(
                        new MotionDevice
                        {
                            id = 1,
                            name = modelSetup.EncoderPresetSetup.PresetId.ToString(),
                            encoder = ConvertEncoder(businessSetup, indexEncoder, indexInspEncoder.Axis),
                        });
                }
            }

            return motionDevices;
        }

        /// <summary>
        /// The preset is the acquisition start position for the axis. Scan uses
        /// AcquisitionStartScanPosition, and any other axis uses AcquisitionStartIndexPosition. For
        /// example, a scan encoder with a scan start of 12.5 gets preset 12.5.
        /// </summary>
        private static Encoder ConvertEncoder(BusinessSetup businessSetup, EncoderSetup encoderSetup, EncoderAxis axis)
        {
            double preset = axis == EncoderAxis.Scan
                ? businessSetup.EncodingSetup.AcquisitionStartScanPosition
                : businessSetup.EncodingSetup.AcquisitionStartIndexPosition;

            return new Encoder
            {
                mode = ConvertEncoderMode(encoderSetup.EncoderType),
                stepResolution = encoderSetup.Resolution,
                acquisitionDirection = ConvertDirectionMode(encoderSetup.DirectionMode),
                preset = preset,
            };
        }

        /// <summary>
        /// Maps the business direction mode onto the two domain directions; an unlisted value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static AcquisitionDirection ConvertDirectionMode(DirectionMode directionMode)
        {
            switch (directionMode)
            {
                case DirectionMode.UnidirectionalContinuous:
                    return AcquisitionDirection.Positive;

                case DirectionMode.UnidirectionalFixedPolarity:
                    return AcquisitionDirection.Negative;

                // The domain description has no bidirectional mode, so bidirectional encoders are
                // reported as negative.
                case DirectionMode.Bidirectional: // Bidirectional not supported from Domain Setup
                    return AcquisitionDirection.Negative;

                default:
                    throw new ArgumentOutOfRangeException(nameof(directionMode), directionMode, null);
            }
        }

        /// <summary>
        /// Maps each business encoder type to a domain encoder mode, for example Quad becomes
        /// SingleQuadrature. Any type not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private static EncoderMode ConvertEncoderMode(EncoderType encoderType)
        {
            switch (encoderType)
            {
                case EncoderType.ClockDirection:
                    return EncoderMode.StepQuadrature;
                case EncoderType.Absolute:
                    return EncoderMode.StepClockSsi;
                case EncoderType.Quad:
                    return EncoderMode.SingleQuadrature;
                default:
                    throw new ArgumentOutOfRangeException(nameof(encoderType), encoderType, null);
            }
        }
    }
}
