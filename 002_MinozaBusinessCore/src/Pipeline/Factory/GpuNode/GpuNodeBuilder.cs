/*
 * Builds the GPU part of a processing configuration tree for phased-array, total-focusing-method
 * and alarm processing. CreatePhasedArrayGpuBranch picks the encoder type, the GPU destination and
 * the patch size. It then feeds the scan configurations into a GpuNodeConfigurationBuilder, using
 * the context groups and converter given at construction. Finally it chains the built GPU buffer
 * configuration into a node pair. The resulting RegisteredGpuConfiguration is kept on the instance
 * and disposed at the start of the next call, so a builder holds at most one live registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Utils;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawData;
using Minoza.Model.Inspection;
using Group = Minoza.DataComponent.RawData.Group;

namespace Minoza.BusinessCore.Pipeline.Factory.GpuNode
{
    internal class GpuNodeBuilder
    {
        private IContextIdConverter ContextIdConverter { get; }
        private IContextGroupList ContextGroups { get; }
        private IReadOnlyList<Group> DataLayerGroups { get; }
        internal RegisteredGpuConfiguration RegisteredGpuConfiguration { get; private set; }

        internal GpuNodeBuilder(IContextIdConverter contextIdConverter, IContextGroupList contextGroups, IReadOnlyList<Group> dataLayerGroups)
        {
            ContextIdConverter = contextIdConverter;
            ContextGroups = contextGroups;
            DataLayerGroups = dataLayerGroups;
        }

        internal Tuple<ConfigurationNode, ConfigurationNode> CreatePhasedArrayGpuBranch(IDataArea dataArea, DataConfiguration dataConfiguration,
            EncoderConfiguration encoderConfiguration, CreationMode mode, IRawCycleFile sourceDataFile = null)
        {
            RegisteredGpuConfiguration?.Dispose();
            var nodeChainer = new ConfigurationTreeNodeChainer();
            // Inspection encoders are added to the passed configuration first, so the encoder type
            // below is read from the updated configuration, and the caller's object is changed.
            encoderConfiguration.AddInspectionEncoders();

            // When a GPU branch is needed the encoder type ignores the creation mode; otherwise
            // the mode-aware overload decides it.
            var encoderType = FactoryUtilities.IsGpuBranchNeeded(dataConfiguration)
                ? FactoryUtilities.GetDataLayerEncoderType(encoderConfiguration)
                : FactoryUtilities.GetDataLayerEncoderType(encoderConfiguration, mode);

            var gpuDestination = GetGpuDestination(dataConfiguration);
            var patchSize = GetPatchSize(dataArea, encoderConfiguration.Encoding);
            var gpuNodeConfiguration = new GpuNodeConfigurationBuilder(gpuDestination, encoderType, DataLayerGroups, patchSize, encoderConfiguration.IsRaster(), sourceDataFile);
            gpuNodeConfiguration.AddTfmScanConfigurations(dataConfiguration.TotalFocusingMethodScanConfigurations(), ContextGroups, ContextIdConverter);

            var phasedArrayConfigurations = dataConfiguration.PhaseArrayConfigurations();
            gpuNodeConfiguration.AddPaConfigurations(phasedArrayConfigurations, ContextGroups, ContextIdConverter);

            // Alarm digital outputs are configured only in acquisition mode and only when at least
            // one phased-array configuration exists, so calibration or TFM-only setups skip them.
            if (phasedArrayConfigurations.Any() && mode == CreationMode.Acquisition)
            {
                gpuNodeConfiguration.AddDigitalOutputConfigurations(dataConfiguration.AlarmConfigurations, ContextGroups, ContextIdConverter, mode);
            }

            RegisteredGpuConfiguration = gpuNodeConfiguration.Build();
            nodeChainer.ChainGpuNode(RegisteredGpuConfiguration.GpuBufferConfiguration);
            return nodeChainer.Build();
        }

        private static IGpuDestination GetGpuDestination(DataConfiguration dataConfiguration)
        {
            // The destination comes from the first entry of the first non-empty source, checked in
            // the order B-scans, multi-context C-scans, TFM scans, A-scan formations. If all are
            // empty it stays null and is passed on as such.
            IGpuDestination gpuDestination = null;
            if (dataConfiguration.BScans.Any())
            {
                gpuDestination = dataConfiguration.BScans.First().Gpu;
            }
            else if (dataConfiguration.MultiContextCScanDatas.Any())
            {
                gpuDestination = dataConfiguration.MultiContextCScanDatas.First().Gpu;
            }
            else if (dataConfiguration.TotalFocusingMethodScanConfigurations().Any())
            {
                gpuDestination = dataConfiguration.TotalFocusingMethodScanConfigurations().First().Gpu;
            }
            else if (dataConfiguration.AScanFormations.Any())
            {
                gpuDestination = dataConfiguration.AScanFormations.First().Gpu;
            }
            return gpuDestination;
        }

        private static PatchSize GetPatchSize(IDataArea dataArea, IEncoding encoding)
        {
            Position patchPosition1, patchPosition2;

            // Raster inspections and one-line scans use different helpers to produce the two
            // positions that the PatchSize is built from.
            if (encoding.InspectionType.Value == InspectionType.Raster)
            {
                DataLayerPositionUtils.CreateEmulationPatchPositionsForRasterScan(
                    dataArea, out patchPosition1, out patchPosition2);
            }
            else
            {
                DataLayerPositionUtils.CreateEmulationPatchPositionsForOneLineScan(
                    dataArea, out patchPosition1, out patchPosition2);
            }

            return new PatchSize(patchPosition1, patchPosition2);
        }
    }
}
