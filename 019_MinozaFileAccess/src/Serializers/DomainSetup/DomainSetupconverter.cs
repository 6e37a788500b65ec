/*
 * Assembles a full domain setup from a setup's business and model parts by calling each section
 * converter in turn and collecting the results into one object. Probe and data-group conversion
 * share one lookup dictionary. For a raster, the converted groups decide whether the encoding
 * scales its V resolution by the context count. The scenario name follows from whether the
 * specimen carries a weld, and any failure inside the conversion surfaces as a single Exception
 * with a fixed message prefix.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.Domain.Setup.Device;
using Minoza.Domain.Setup.DataEncoding;
using Minoza.Domain.Setup.Group;
using Minoza.Domain.Setup.MotionDevice;
using Minoza.Domain.Setup.Probe;
using Minoza.Domain.Setup.Specimen;
using Minoza.Domain.Setup.Wedge;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using AcquisitionUnitsConverter = Minoza.FileAccess.Serializers.DomainSetup.AcquisitionUnitsConverter;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    public static class DomainSetupConverter
    {
        /// <summary>
        /// Scenario written when GetWeldFromGeometry finds no weld, which includes every bar part.
        /// </summary>
        public const string GeneralMappingScenario = "General Mapping";

        /// <summary>
        /// Scenario written when a plate, pipe or curved plate has a weld setup.
        /// </summary>
        public const string GeneralWeldScenario = "General Weld";

        public static Minoza.Domain.Setup.DomainSetup Convert(Setup setup,
            string fileVersion,
            bool isHistoricalDataPlacement = false,
            long? historicalDataHead = null,
            long? historicalDataTail = null,
            string customOverlayFile = null)
        {
            // These null checks sit outside the try block, so their ArgumentNullException reaches
            // the caller without the conversion prefix.
            if (setup == null)
                throw new ArgumentNullException("setup cannot be null");

            var businessSetup = setup.Business;
            var modelSetup = setup.Model;

            if(businessSetup == null)
                throw new ArgumentNullException("businessSetup cannot be null");

            if(modelSetup == null)
                throw new ArgumentNullException("modelSetup cannot be null");

            try
            {
                // One dictionary instance, keyed by treatment configuration, converter identifier
                // and a timing flag, goes first to ProbesConverter and then to
                // DataGroupsConverter. Group conversion therefore sees whatever probe conversion
                // left in it, and the order of these two calls matters.
                var dataCoder = new Dictionary<(int dataTreatmentConfiguration, uint converterIdentifier, bool isTiming), uint>();

                var acquisitionUnits = AcquisitionUnitsConverter.ConvertAcquisitionUnits(businessSetup, modelSetup);
                var motionDevices = MotionDevicesConverter.ConvertMotionDevices(businessSetup, modelSetup, isHistoricalDataPlacement);
                var wedges = WedgesConverter.ConvertWedges(setup);
                var probes = ProbesConverter.ConvertProbes(setup, dataCoder);
                var specimens = SpecimenSetupConverter.ConvertSpecimens(businessSetup, modelSetup, customOverlayFile);
                var groups = DataGroupsConverter.ConvertDataGroups(setup, dataCoder, historicalDataHead);

                bool setVCoordinateResolutionToProbeWidth = false;
                // Only raster setups look at storage modes. A single group with Independent
                // storage is enough to make DataEncodingConverter scale the V index resolution by
                // the probe's context count.
                if (businessSetup.EncodingSetup.InspectionType == InspectionType.Raster)
                {
                    bool isAnyMultiplexed = false;
                    foreach (var group in groups)
                    {
                        isAnyMultiplexed |= group.dataset.storageMode == Minoza.Domain.Setup.Enums.StorageMode.Independent;
                        if (group.dataset.storageMode == Minoza.Domain.Setup.Enums.StorageMode.Independent)
                        {
                            setVCoordinateResolutionToProbeWidth = true;
                        }
                    }

                    if (setVCoordinateResolutionToProbeWidth != isAnyMultiplexed)
                    {
                        throw new Exception("All groups need to be independent to make a raster");
                    }
                }

                // Data encodings are converted after the groups because they depend on the flag
                // derived from them.
                var dataEncodings = DataEncodingConverter.ConvertDataEncodings(businessSetup, modelSetup, isHistoricalDataPlacement, setVCoordinateResolutionToProbeWidth);

                return new Minoza.Domain.Setup.DomainSetup
                {
                    version = fileVersion,
                    scenario = SpecimenSetupConverter.GetWeldFromGeometry(businessSetup.SpecimenSetup) != null ?
                        GeneralWeldScenario :
                        GeneralMappingScenario,
                    acquisitionUnits = acquisitionUnits,
                    motionDevices = motionDevices,
                    wedges = wedges,
                    probes = probes,
                    specimens = specimens,
                    dataEncodings = dataEncodings,
                    groups = groups
                };
            }
            catch (Exception e)
            {
                // Callers get a plain Exception whose message is the prefix followed by the
                // original message; the original exception type is not kept.
                throw new Exception("Domain Setup Conversion Exception: " + e.Message);
            }
        }
    }
}
