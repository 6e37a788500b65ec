namespace Minoza.FileAccess.Serializers.DomainSetup40
{
    using System;
    using System.Collections.Generic;

    using Minoza.BusinessCore.Setup.Enums;
    using Minoza.Domain.Setup.Enums;
    using Minoza.FileAccess.Serializers.DomainSetup;

    /// <summary>
    /// The class responsible for converting the legacy model to the domain model.
    /// </summary>
    public static class DomainSetupConverter
    {
        /// <summary>
        /// Generic Mapping scenario name.
        /// </summary>
        public const string GeneralMappingScenario = "General Mapping";

        /// <summary>
        /// General weld scenario name.
        /// </summary>
        public const string GeneralWeldScenario = "General Weld";

        /// <summary>
        /// Converts a given legacy setup into a domain setup instance.
        /// </summary>
        /// <param name="setup">A setup instance including business and model setups.</param>
        /// <param name="fileVersion">Version of the file to be written.</param>
        /// <param name="originalFileVersion">Version of the file loaded.</param>
        /// <param name="isHistoricalDataPlacement">If true, generate DataMappings with coordinate system information that previously existed in the legacy file.  If false, prepare the
        /// new DataMappings to support multi-encoded scans.</param>
        /// <param name="historicalDataHead">The tail position in the existing data stream; this is <value>-1</value> if appending is not enabled.</param>
        /// <param name="historicalDataTail">The head position in the existing data stream.</param>
        /// <param name="customOverlayFile">The path of the custom overlay image file.</param>
        /// <returns>A domain setup instance.</returns>
        public static Minoza.Domain.Setup40.DomainSetup Convert(Model.Tool.Setup setup, string fileVersion, string originalFileVersion,
            bool isHistoricalDataPlacement = false, long? historicalDataHead = null, long? historicalDataTail = null,
            string customOverlayFile = null)
        {
            if (setup == null)
            {
                throw new ArgumentNullException("setup cannot be null");
            }

            var businessSetup = setup.Business;
            var modelSetup = setup.Model;

            if (businessSetup == null)
            {
                throw new ArgumentNullException("businessSetup cannot be null");
            }

            if (modelSetup == null)
            {
                throw new ArgumentNullException("modelSetup cannot be null");
            }

            try
            {
                // Filled by the probe conversion and then read by the data group conversion, so
                // probes must be converted before groups.
                var gatePipeline = new Dictionary<(int capturingUnit, uint contextId, bool isSecondary), uint>();

                //-- Each potential many-to-many relationship gets a custom converter.
                var acquisitionUnits = AcquisitionUnitsConverter.ConvertAcquisitionUnits(businessSetup, modelSetup);
                var motionDevices = MotionDevicesConverter.ConvertMotionDevices(businessSetup, modelSetup, isHistoricalDataPlacement);
                var wedges = WedgesConverter.ConvertWedges(setup);
                var probes = ProbesConverter.ConvertProbes(setup, gatePipeline);
                var specimens = SpecimenSetupConverter.ConvertSpecimens(businessSetup, modelSetup, customOverlayFile);
                var groups = DataGroupsConverter.ConvertDataGroups(setup, gatePipeline, originalFileVersion, historicalDataHead);
                // Set only for a 2D scan whose groups contain at least one raw-storage dataset.
                bool setVCoordinateResolutionToProbeWidth = false;
                if (businessSetup.EncodingSetup.InspectionType == InspectionType.Raster)
                {
                    var datasetHasIndependentChannel = false;
                    foreach (var group in groups)
                    {
                        foreach (var dataset in group.datasets)
                        {
                            datasetHasIndependentChannel |= dataset.storageMode == StorageMode.Independent;
                            if (dataset.storageMode == StorageMode.Independent)
                            {
                                setVCoordinateResolutionToProbeWidth = true;
                            }
                        }
                    }

                    // Both flags are set by the same raw-storage test, so as written they always
                    // agree and this does not throw.
                    if (setVCoordinateResolutionToProbeWidth != datasetHasIndependentChannel)
                    {
                        throw new Exception("All groups need to be independent to make a raster");
                    }
                }

                var dataMappings = DataMappingConverter.ConvertDataMappings(businessSetup, modelSetup, isHistoricalDataPlacement, setVCoordinateResolutionToProbeWidth);

                return new Minoza.Domain.Setup40.DomainSetup
                {
                    version = fileVersion,

                    scenario = SpecimenSetupConverter.GetWeldFromGeometry(businessSetup.SpecimenSetup) != null ? GeneralWeldScenario : GeneralMappingScenario,

                    acquisitionUnits = acquisitionUnits,
                    motionDevices = motionDevices,
                    wedges = wedges,
                    probes = probes,
                    specimens = specimens,

                    dataMappings = dataMappings,
                    groups = groups,
                };
            }
            catch (Exception e)
            {
                // Rewrapping keeps only the message; the inner exception type and stack trace are
                // lost.
                throw new Exception("Domain Setup Conversion Exception: " + e.Message);
            }
        }
    }
}
