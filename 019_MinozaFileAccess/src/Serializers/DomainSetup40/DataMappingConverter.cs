namespace Minoza.FileAccess.Serializers.DomainSetup40
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Minoza.BusinessCore.Setup;
    using Minoza.BusinessCore.Setup.Enums;
    using Minoza.Domain.Setup.DataEncoding;
    using Minoza.Domain.Setup.Enums;
    using Minoza.Domain.Setup40.DataMapping;
    using Minoza.Model.Setup;

    using BaseUtil.Net.Unit;

    /// <summary>
    /// Responsible for converting DataArea, EncodingSetups, and ContextSetups to a list of DataMappings
    /// </summary>
    public static class DataMappingConverter
    {
        /// <summary>
        /// Converts the model to a list of <see cref="Domain.Setup40.DataMapping.DataMapping"/> with 1 element to maintain 4.0 raw data pipeline
        /// </summary>
        /// <param name="businessSetup">The business setup instance.</param>
        /// <param name="modelSetup">The model setup instance.</param>
        /// <returns>Returns a collection of data mappings</returns>
        public static List<Domain.Setup40.DataMapping.DataMapping> ConvertDataMappings(BusinessSetup businessSetup, ModelSetup modelSetup, bool isHistoricalDataPlacement, bool setVCoordinateResolutionToProbeWidth)
        {
            // The list always holds exactly one element, which is null when the setup has no
            // encoder setups; callers see a one-item list, never an empty one.
            return new List<Domain.Setup40.DataMapping.DataMapping> {ConvertDataMapping(businessSetup, isHistoricalDataPlacement, setVCoordinateResolutionToProbeWidth)};
        }

        /// <summary>
        /// Builds a new DataMapping instance by converting the context list and the data area to summarize all need dimension data until 
        /// raw data pipeline gets re-built. This shall to be removed once that happens. 
        /// </summary>
        /// <param name="businessSetup">The BusinessSetup instance.</param>
        /// <param name="isHistoricalDataPlacement">True if historical data placement is true.</param>
        /// <returns>Returns a data mapping to temporarily maintain current raw data pipeline.</returns>
        private static Domain.Setup40.DataMapping.DataMapping ConvertDataMapping(BusinessSetup businessSetup, bool isHistoricalDataPlacement, bool setVCoordinateResolutionToProbeWidth)
        {
            // Without an encoder there is no identifier for the mapping id, so no mapping is
            // built.
            if (businessSetup.EncodingSetup.EncoderSetups.Count == 0)
            {
                return null;
            }

            var dataMapping = new Domain.Setup40.DataMapping.DataMapping
            {
                id = businessSetup.EncodingSetup.EncoderSetups[0].Identifier,
                specimenId = 0,
                surfaceId = 0,
                scanPattern = ConvertScanPattern(businessSetup.EncodingSetup.InspectionType),
                discreteGrid = new DiscreteGrid
                {
                    uCoordinateOrientation = ConvertUCoordinateOrientation(businessSetup),
                    dimensions = ConvertDimensions(businessSetup, isHistoricalDataPlacement, setVCoordinateResolutionToProbeWidth)
                }
            };

            return dataMapping;
        }

        /// <summary>
        /// Converts the inspection type in the inspection setup
        /// </summary>
        /// <param name="inspectionType">The inspectionType defined in the wrapper</param>
        /// <returns>Returns the Domain scan pattern as a type.</returns>
        private static ScanPattern ConvertScanPattern(InspectionType inspectionType)
        {
            switch (inspectionType)
            {
                case InspectionType.OneLineScan:
                    return ScanPattern.SinglePoint;
                case InspectionType.Raster:
                    return ScanPattern.Rectilinear;
            }
            // Any inspection type other than a 2D scan falls back to a 1D scan pattern.
            return ScanPattern.SinglePoint;
        }

        /// <summary>
        /// Converts the direction of Scan (i.e. surface scan orientation) based on the part type template.
        /// </summary>
        /// <param name="businessSetup">The business setup with the part type defined</param>
        /// <returns>Returns the uCoordinate axis by axis reference.</returns>
        private static UCoordinateOrientation ConvertUCoordinateOrientation(BusinessSetup businessSetup)
        {
            switch (businessSetup.SpecimenSetup.PartType)
            {
                case PartType.Plate:
                    return UCoordinateOrientation.NotApplicable;
                case PartType.Bar:
                    return businessSetup.SpecimenSetup.Bar.ScanOrientation == ScanOrientation.Circumferential 
                        ? UCoordinateOrientation.Circumferential 
                        : UCoordinateOrientation.Axial;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    return businessSetup.SpecimenSetup.Pipe.ScanOrientation == ScanOrientation.Circumferential
                        ? UCoordinateOrientation.Circumferential 
                        : UCoordinateOrientation.Axial;

                // Part types other than weld, bar and pipe have no orientation mapping and make
                // the conversion fail.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region dimension Conversion

        /// <summary>
        /// Converts dimensions based on the scan setup parameters 
        /// </summary>
        /// <param name="businessSetup">The BusinessSetup instance.</param>
        /// <param name="isHistoricalDataPlacement">True if historical data placement is true.</param>
        /// <returns>Returns a collection of dimension with at least one index in case of 1D scan and 2 indices in case a 2D Scan.</returns>
        private static List<Dimension> ConvertDimensions(BusinessSetup businessSetup, bool isHistoricalDataPlacement, bool setVCoordinateResolutionToProbeWidth)
        {
            uint? motionDevice1 = null;
            uint? motionDevice2 = null;

            // Only for non-historical placement are encoder identifiers bound to the dimensions;
            // here at least two inspection encoder setups must exist, even for a 1D scan.
            if (!isHistoricalDataPlacement)
            {
                //setup a fixed axis x = 1 and Y = 2 to argument with motion device.
                motionDevice1 = businessSetup.EncodingSetup.InspectionEncoderSetups[0].EncoderIdentifier;
                motionDevice2 = businessSetup.EncodingSetup.InspectionEncoderSetups[1].EncoderIdentifier;
            }

            var inspectionType = businessSetup.EncodingSetup.InspectionType;
            switch (inspectionType)
            {
                case InspectionType.OneLineScan:
                    return new List<Dimension>
                    {
                        // The axis is X on a 1D scan.
                        ConvertDimension(businessSetup.EncodingSetup.InspectionEncoderSetups[0].Axis, AxisType.UCoordinate, businessSetup.DataAreaSetup, motionDevice1)
                    };

                case InspectionType.Raster:
                    // Stays 1 unless the V resolution is widened to the probe width, so the index
                    // resolution is then the user value unchanged.
                    var contextQuantity = 1;
                    if (setVCoordinateResolutionToProbeWidth)
                    {
                        // Only the first device and its first context group are counted;
                        // conventional groups take priority over full matrix capture groups.
                        var deviceSetup = businessSetup.DeviceSetups[0];
                        if (deviceSetup.ContextGroupSetups.Count > 0)
                        {
                            contextQuantity = deviceSetup.ContextGroupSetups.First().ContextSetups.Count;
                        }
                        else if (deviceSetup.FullMatrixCaptureTechnology.ContextGroupSetups.Count > 0)
                        {
                            contextQuantity = deviceSetup.FullMatrixCaptureTechnology.ContextGroupSetups.First().ContextSetups.Count;
                        }
                    }

                    return new List<Dimension>
                    {
                        // The axis is X on a 2D scan.
                        ConvertDimension(businessSetup.EncodingSetup
                            .InspectionEncoderSetups[0].Axis,
                            AxisType.UCoordinate,
                            businessSetup.DataAreaSetup, motionDevice1),

                        ConvertDimension(businessSetup.EncodingSetup
                            .InspectionEncoderSetups[1].Axis,
                            AxisType.VCoordinate,
                            businessSetup.DataAreaSetup, motionDevice2, contextQuantity)
                    };
            }

            // Inspection types other than 1D and 2D scans produce no dimensions.
            return new List<Dimension>();
        }

        /// <summary>
        /// Converts dimensions based on two params: DataArea and Encoders + Links.
        /// </summary>
        /// <param name="encoderAxis">The EncoderAxis value for the current encoder axis</param>
        /// <param name="axisReference">The primary axis reference.</param>
        /// <param name="dataArea">The data area defined at the wrapper solution.</param>
        /// <param name="motionDeviceId">The motion device to be associated with the dimension.</param>
        /// <param name="contextQty">The context quantity for resolution of Y coordinate when resolution not defined by user</param>
        /// <returns>Returns a <see cref="Dimension"/> based on the params passed.</returns>
        private static Dimension ConvertDimension(EncoderAxis encoderAxis, AxisType axisReference, DataAreaSetup dataArea, uint? motionDeviceId, int? contextQty = default(int?))
        {
            // Any non-primary encoder axis is treated as the index axis, which requires contextQty
            // to have a value.
            if (encoderAxis == EncoderAxis.Scan)
            {
                //Based on the axisReference, get the following params.
                var scanDimension =  new Dimension
                {
                    axis = axisReference,
                    offset = UnitUtils.Convert(dataArea.ScanStart, UnitType.Millimeter, UnitType.Meter), //convert to meters
                    quantity = GetQuantity(dataArea.ScanStart, dataArea.ScanEnd, dataArea.ScanResolution),
                    resolution = UnitUtils.Convert(dataArea.ScanResolution, UnitType.Millimeter, UnitType.Meter), //convert to meters
                    motionDeviceId = motionDeviceId <= 1 ? motionDeviceId : null,
                    name = PrimaryAxisReference.Normal
                };

                return scanDimension; 
            }

            // The index step covers all contexts of one probe position, e.g. 0.5 mm with 16
            // contexts gives an 8 mm step.
            var indexResolution = dataArea.IndexResolution * contextQty.Value;

            //Based on the axisReference, get the following params.
            var indexDimension = new Dimension
            {
                axis = axisReference,
                offset = UnitUtils.Convert(dataArea.IndexStart, UnitType.Millimeter, UnitType.Meter), //convert to meters
                quantity = GetQuantity(dataArea.IndexStart, dataArea.IndexEnd, indexResolution),
                resolution = UnitUtils.Convert(indexResolution, UnitType.Millimeter, UnitType.Meter), //convert to meters
                motionDeviceId = motionDeviceId <= 1 ? motionDeviceId : null,
                name = PrimaryAxisReference.Tangential
            };

            return indexDimension;
        }

        /// <summary>
        /// Calculates the quantity based on the start, end and step quantities.
        /// </summary>
        /// <param name="start">The data area start.</param>
        /// <param name="end">The data area end.</param>
        /// <param name="resolution">The step resolution</param>
        /// <returns>Returns the unsigned integer quantity. </returns>
        private static uint GetQuantity(double start, double end, double resolution)
        {
            // Counts grid points including both ends, e.g. start 0, end 10, resolution 0.5 gives
            // 20 steps and 21 points; a zero resolution would divide by zero before the cast.
            return (uint)Math.Round(Math.Abs(end - start) / resolution, MidpointRounding.AwayFromZero) + 1;
        }

        #endregion
    }
}
