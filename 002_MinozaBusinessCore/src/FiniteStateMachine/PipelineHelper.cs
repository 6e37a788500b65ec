/*
 * Builds the pipeline factories used for acquisition, analysis and calibration, each from the
 * first internal device and shared state held by the BusinessCore. Acquisition and calibration
 * both create an AcquisitionPipelineFactory and then initialize its external client with the
 * device's context groups and the given configuration. They differ in the creation mode, in the
 * emulation flag and in whether the scan-deck emulator is attached. Analysis instead builds an
 * AnalysisPipelineFactory over a supplied data stream and file area.
 */
using Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition;
using Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.Inspection;
using Minoza.BusinessCore.Pipeline.Factory;
using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;

namespace Minoza.BusinessCore.FiniteStateMachine
{
    internal static class AcquisitionPipelineHelper
    {
        public static IPipelineAbstractFactory CreatePipelineFactory(BusinessCore businessCore, IDataComponent dataComponent, IAcquisitionUnit acquisitionUnit,
                                                                        DataComponent.IAcquisitionConfiguration configuration, bool isDeviceEmulated)
        {
            // Only the first internal device is used, and an empty device list makes this indexer
            // throw before any factory is built.
            var device = businessCore.InternalDevices[0];

            // The business core's DataPipeline fills two constructor slots here.
            var pipelineFactory = new AcquisitionPipelineFactory(dataComponent, acquisitionUnit, device.DeviceCapabilities,
                businessCore.DataPipeline, businessCore.DataPipeline, device.ContextIdConverter, device.RowIdConverter,
                businessCore.SetBusinessAllocator, businessCore.Encoding, businessCore.DataArea, isDeviceEmulated,
                device.GetBeamScanOffsets, CreationMode.Acquisition);

            // The external client is initialized before the emulator is attached and before the
            // factory is handed to the caller.
            pipelineFactory.InitializeExternalClient(device.ContextGroups, configuration);
            pipelineFactory.ScanDeckEmulator = businessCore.ScanDeckEmulator;
            return pipelineFactory;
        }
    }

    internal static class AnalysisPipelineHelper
    {
        public static AnalysisPipelineFactory CreatePipelineFactory(BusinessCore businessCore, IDataComponent dataComponent, DataComponent.IAcquisitionConfiguration configuration,
            DataStream dataStream, Minoza.BusinessCore.DataArea.DataFileArea fileArea)
        {
            var device = businessCore.InternalDevices[0];

            // Context groups come from the public Devices list here, while the converters and the
            // lateral wave come from the internal device.
            var pipelineFactory = new AnalysisPipelineFactory(dataComponent, businessCore.Devices.Items[0].ContextGroups, device.ContextIdConverter, device.RowIdConverter,
                businessCore.SetBusinessAllocator, dataStream, fileArea,
                businessCore.GetPatchPositionToDistanceConverter, device.LateralWave);

            return pipelineFactory;
        }
    }

    internal static class CalibrationPipelineHelper
    {
        public static IPipelineAbstractFactory CreatePipelineFactory(BusinessCore businessCore, IDataComponent dataComponent, IAcquisitionUnit acquisitionUnit, DataComponent.IAcquisitionConfiguration configuration)
        {
            var device = businessCore.InternalDevices[0];

            // Emulation is passed as false, and unlike the acquisition helper no scan-deck
            // emulator is set on the factory.
            var pipelineFactory = new AcquisitionPipelineFactory(dataComponent, acquisitionUnit, device.DeviceCapabilities,
                businessCore.DataPipeline, businessCore.DataPipeline, device.ContextIdConverter, device.RowIdConverter,
                businessCore.SetBusinessAllocator, businessCore.Encoding, businessCore.DataArea, false,
                device.GetBeamScanOffsets, CreationMode.Calibration);

            pipelineFactory.InitializeExternalClient(device.ContextGroups, configuration);
            return pipelineFactory;
        }
    }
}
