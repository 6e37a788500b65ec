/*
 * Builds the data-encoding section of the domain setup from the business setup: one DataEncoding
 * whose discrete grid carries a scan pattern, a U-coordinate orientation and one or two
 * dimensions. ConvertDataEncodings wraps ConvertDataEncoding, which takes the pattern from the
 * inspection type, the orientation from the part type and its scan orientation, and the dimensions
 * from ConvertDimensions. ConvertDimensions resolves the motion device ids and, for a raster, the
 * context count. It then calls ConvertDimension once per axis, which converts millimetre data-area
 * values to metres and counts grid points with GetQuantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup;
using Minoza.Domain.Setup.DataEncoding;
using Minoza.Domain.Setup.Enums;
using Minoza.Model.Setup;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.Domain.Setup.Enums;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup;
using BaseUtil.Net.Unit;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    public static class DataEncodingConverter
    {
        /*
         * axis: 방향
         * offset: 오프셋, 시작 좌표
         * quantity: 간격 개수
         * resolution: 해상도, 간격
         */
        
        public static List<Minoza.Domain.Setup.DataEncoding.DataEncoding> ConvertDataEncodings(
            Minoza.BusinessCore.Setup.BusinessSetup businessSetup,
            Minoza.Model.Setup.ModelSetup modelSetup,
            bool isHistoricalDataPlacement,
            bool setVCoordinateResolutionToProbeWidth)
        {
            // currently, we have only one dataencoding in businessSetup
            return new List<Minoza.Domain.Setup.DataEncoding.DataEncoding>
            {
                ConvertDataEncoding(businessSetup, isHistoricalDataPlacement, setVCoordinateResolutionToProbeWidth)
            };
        }

        /// <summary>
        /// Only the first encoder setup supplies the id. specimenId and surfaceId are fixed at 0 to
        /// point at the single specimen and surface that SpecimenSetupConverter creates, both with
        /// id 0.
        /// </summary>
        private static Minoza.Domain.Setup.DataEncoding.DataEncoding ConvertDataEncoding(
            Minoza.BusinessCore.Setup.BusinessSetup businessSetup,
            bool isHistoricalDataPlacement,
            bool setVCoordinateResolutionToProbeWidth)
        {
            // With no encoder setups this returns null, and ConvertDataEncodings still wraps that
            // result, giving a one-element list whose only entry is null.
            if (businessSetup.EncodingSetup.EncoderSetups.Count == 0)
            {
                // There is no accpetable dataEncoding
                return null;
            }

            return new Minoza.Domain.Setup.DataEncoding.DataEncoding
            {
                id = businessSetup.EncodingSetup.EncoderSetups[0].Identifier,
                discreteGrid = new DiscreteGrid
                {
                    specimenId = 0,
                    surfaceId = 0,
                    scanPattern = ConvertScanPattern(businessSetup.EncodingSetup.InspectionType),
                    uCoordinateOrientation = ConvertUCoordinateOrientation(businessSetup),
                    dimensions = ConvertDimensions(businessSetup, isHistoricalDataPlacement, setVCoordinateResolutionToProbeWidth)
                }
            };
        }

        /// <summary>
        /// Any inspection type other than Raster falls back to SinglePoint, so new types are
        /// written as a single-point pattern rather than rejected.
        /// </summary>
        private static Minoza.Domain.Setup.Enums.ScanPattern ConvertScanPattern(Minoza.BusinessCore.Setup.Enums.InspectionType inspectionType)
        {
            switch (inspectionType)
            {
                case Minoza.BusinessCore.Setup.Enums.InspectionType.OneLineScan:
                    return Minoza.Domain.Setup.Enums.ScanPattern.SinglePoint;
                case Minoza.BusinessCore.Setup.Enums.InspectionType.Raster:
                    return Minoza.Domain.Setup.Enums.ScanPattern.Rectilinear;
                default:
                    return Minoza.Domain.Setup.Enums.ScanPattern.SinglePoint;
            }
                
        }

        /// <summary>
        /// Plate has no U orientation. Bar reads the bar's scan orientation, while Pipe and
        /// CurvedPlate both read the Pipe setup, so a curved plate needs its Pipe member filled.
        /// Any orientation other than Axial becomes Circumferential, and an unknown part type
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static Minoza.Domain.Setup.Enums.UCoordinateOrientation ConvertUCoordinateOrientation(Minoza.BusinessCore.Setup.BusinessSetup businessSetup)
        {
            var partType = businessSetup.SpecimenSetup.PartType;
            switch (partType)
            {
                case Minoza.BusinessCore.Setup.Enums.PartType.Plate:
                    return Minoza.Domain.Setup.Enums.UCoordinateOrientation.NotApplicable;
                case Minoza.BusinessCore.Setup.Enums.PartType.Bar:
                    if (businessSetup.SpecimenSetup.Bar.ScanOrientation == Minoza.BusinessCore.Setup.Enums.ScanOrientation.Axial)
                        return Minoza.Domain.Setup.Enums.UCoordinateOrientation.Axial;
                    else
                        return Minoza.Domain.Setup.Enums.UCoordinateOrientation.Circumferential;
                case Minoza.BusinessCore.Setup.Enums.PartType.Pipe:
                case Minoza.BusinessCore.Setup.Enums.PartType.CurvedPlate:
                    if (businessSetup.SpecimenSetup.Pipe.ScanOrientation == Minoza.BusinessCore.Setup.Enums.ScanOrientation.Axial)
                        return Minoza.Domain.Setup.Enums.UCoordinateOrientation.Axial;
                    else
                        return Minoza.Domain.Setup.Enums.UCoordinateOrientation.Circumferential;
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        /// <summary>
        /// Motion device ids stay null for historical data placement. Otherwise they come from the
        /// first two inspection encoder setups, so that list needs at least two entries even for a
        /// one-line scan, since both indexes are read before the switch.
        /// </summary>
        private static List<Dimension> ConvertDimensions(
            Minoza.BusinessCore.Setup.BusinessSetup businessSetup,
            bool isHistoricalDataPlacement,
            bool setVCoordinateResolutionToProbeWidth)
        {
            uint? primarydeviceConverterId = null;
            uint? secondarydeviceConverterId = null;

            if (!isHistoricalDataPlacement)
            {
                primarydeviceConverterId = businessSetup.EncodingSetup.InspectionEncoderSetups[0].EncoderIdentifier;
                secondarydeviceConverterId = businessSetup.EncodingSetup.InspectionEncoderSetups[1].EncoderIdentifier;
            }

            // A one-line scan yields a single U dimension from the first encoder, and a raster
            // yields U from the first encoder and V from the second. Any other inspection type
            // yields an empty list.
            switch (businessSetup.EncodingSetup.InspectionType)
            {
                case Minoza.BusinessCore.Setup.Enums.InspectionType.OneLineScan:
                    return new List<Dimension>
                    {
                        ConvertDimension(businessSetup.EncodingSetup.InspectionEncoderSetups[0].Axis, Minoza.Domain.Setup.Enums.AxisType.UCoordinate, businessSetup.DataAreaSetup, primarydeviceConverterId)
                    };
                case Minoza.BusinessCore.Setup.Enums.InspectionType.Raster:
                {
                    // contextQty multiplies the index resolution in ConvertDimension. It stays 1
                    // unless the caller asked for probe-width V resolution, and it also stays 1
                    // when neither the conventional nor the full-matrix-capture technology has a
                    // context group.
                    var contextQty = 1;
                    if (setVCoordinateResolutionToProbeWidth)
                    {
                        var deviceSetup = businessSetup.DeviceSetups[0];
                        if (deviceSetup.ContextGroupSetups.Count > 0)
                        {
                            // Only the first device setup and its first context group count here,
                            // and conventional context groups take precedence over
                            // full-matrix-capture ones.
                            contextQty = deviceSetup.ContextGroupSetups.First().ContextSetups.Count;
                        }
                        else if (deviceSetup.FullMatrixCaptureTechnology.ContextGroupSetups.Count > 0)
                        {
                            contextQty = deviceSetup.FullMatrixCaptureTechnology.ContextGroupSetups.First().ContextSetups.Count;
                        }
                    }

                    // The encoder's axis, not U or V, decides which data-area range a dimension
                    // uses; axisReference only labels it.
                    return new List<Dimension>
                    {
                        ConvertDimension(businessSetup.EncodingSetup.InspectionEncoderSetups[0].Axis, Minoza.Domain.Setup.Enums.AxisType.UCoordinate, businessSetup.DataAreaSetup, primarydeviceConverterId),
                        ConvertDimension(businessSetup.EncodingSetup.InspectionEncoderSetups[1].Axis, Minoza.Domain.Setup.Enums.AxisType.VCoordinate, businessSetup.DataAreaSetup, secondarydeviceConverterId, contextQty)
                    };
                }
                default:
                    return new List<Dimension>();
            }
        }

        private static Dimension ConvertDimension(Minoza.BusinessCore.Setup.Enums.EncoderAxis encoderAxis, Minoza.Domain.Setup.Enums.AxisType axisReference, Minoza.BusinessCore.Setup.DataAreaSetup dataArea, uint? motionDeviceId, int? contextQty = null)
        {
            // Encoder axis Scan maps to the scan range. Any other axis maps to the index range, which
            // needs contextQty and throws if it is null.
            if (encoderAxis == Minoza.BusinessCore.Setup.Enums.EncoderAxis.Scan)
            {
                // Example: ScanStart 0 mm, ScanEnd 100 mm and ScanResolution 0.5 mm give offset 0
                // m, quantity 201 and resolution 0.0005 m.
                return new Dimension
                {
                    axis = axisReference,
                    offset = UnitUtils.Convert(dataArea.ScanStart, UnitType.Millimeter, UnitType.Meter),
                    quantity = GetQuantity(dataArea.ScanStart, dataArea.ScanEnd, dataArea.ScanResolution),
                    resolution = UnitUtils.Convert(dataArea.ScanResolution, UnitType.Millimeter, UnitType.Meter),
                    motionDeviceId = motionDeviceId <= 1 ? motionDeviceId : null,
                    name = Minoza.Domain.Setup.Enums.PrimaryAxisReference.Normal
                };
            }
            else
            {
                // Example: IndexResolution 1 mm with contextQty 4 gives 4 mm. Over IndexStart 0 to
                // IndexEnd 20 mm that is quantity 6 and resolution 0.004 m, while the offset is
                // still the unscaled IndexStart.
                var indexResolution = dataArea.IndexResolution * contextQty.Value;

                // motionDeviceId <= 1 is a lifted comparison: null compares false and stays null,
                // 0 and 1 are kept, and 2 or more become null.
                return new Dimension
                {
                    axis = axisReference,
                    offset = UnitUtils.Convert(dataArea.IndexStart, UnitType.Millimeter, UnitType.Meter),
                    quantity = GetQuantity(dataArea.IndexStart, dataArea.IndexEnd, indexResolution),
                    resolution = UnitUtils.Convert(indexResolution, UnitType.Millimeter, UnitType.Meter),
                    motionDeviceId = motionDeviceId <= 1 ? motionDeviceId : null,
                    name = Minoza.Domain.Setup.Enums.PrimaryAxisReference.Tangential
                };
            }
        }

        /// <summary>
        /// Counts grid points including both ends. The span is absolute, so a reversed range gives
        /// the same count, and the step count is rounded half away from zero before 1 is added.
        /// Example: start 10, end 0 and resolution 3 give 3.33, which rounds to 3, so 4 points.
        /// </summary>
        private static uint GetQuantity(double start, double end, double resolution)
        {
            return (uint)Math.Round((Math.Abs(end - start) / resolution), MidpointRounding.AwayFromZero) + 1; //match at the start and the end of the range
        }
    }
}
