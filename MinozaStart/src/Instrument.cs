using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseUtil.Net.Utilities;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.FiniteStateMachine;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.DataComponent;
using Minoza.Foundation.Storage;
using Minoza.Model;
using Minoza.Model.DigitalInput;
using Minoza.Model.Display;
using Minoza.Model.Layout;
using Minoza.Model.Probe;
using Minoza.Model.Probe.Persistence;
using Minoza.Model.Probe.Persistence.Conventional;
using Minoza.Model.Probe.Persistence.PhasedArray;
using Minoza.Model.ReadingDataSource;
using Minoza.Model.Version;
using SetupFiles = Minoza.FileAccess.File;
using X3FileAccess = Minoza.FileAccess.FreedomFile.X3FileAccess;

namespace Minoza.Start
{
    /// <summary>
    /// The instrument as the program joins it: BusinessCore on its Offline programming path over the
    /// stand-in hardware, its state machine with the four states the model names, the
    /// UltrasoundController with its state machine, and 019's file service; catalogs and working
    /// files in a folder.
    /// </summary>
    public sealed class Instrument : IDisposable
    {
        private const ModuleType Module = ModuleType.Freedom_32x128;

        public readonly string Folder;
        public readonly BusinessCore.BusinessCore Core;
        public readonly IBusinessStateMachine BusinessStateMachine;
        public readonly UltrasoundController Controller;
        public readonly ModelStateMachine StateMachine;
        public readonly X3FileAccess FileAccess;

        /// <summary>
        /// With no setup file, the controller starts on the setup it comes back on, else on its
        /// default setup.
        /// </summary>
        public Instrument(string folder, string setupFilePath)
        {
            Folder = folder;
            Directory.CreateDirectory(Folder);
            // The program's start reads its debug options (and their defaults) before BusinessCore
            // chooses its delay calculators from them.
            DebugOptions.ReadIniFile();
            var factory = new OfflineDeviceParametersFactory();
            var capabilities = factory.CreateDeviceCapabilities(Module);
            var deviceParameters = factory.CreateDeviceParameters(capabilities, new DeviceInformation((ulong)Module, (ulong)PlatformType.MX, "MX-0"));
            var dataComponent = new DataComponentStandIn();
            Core = new BusinessCore.BusinessCore(deviceParameters, new TfmCalculatorFactory(), State.Setup, dataComponent, false, new SoftwareCapabilities(false, true, 1, false), factory);

            // Without hardware every state is programmed by the Offline builder, each with its
            // state's constraints. Acquisition, on the stand-in instrument (an emulated device),
            // keeps the programming the device started with, under a parameter of its own: the
            // state machine starts there, and later entries update it from the state left.
            var acquisitionConfiguration = factory.EngineConfiguration;
            var acquisitionUnit = dataComponent.AcquisitionUnits.First();
            Action<string> fail = message => throw new InvalidOperationException(message);
            BusinessStateMachine = new StateMachineBuilder(Core)
                .AddSetupState(OfflineDeviceParametersFactory.CreateProgramming(capabilities, new SetupStateConstraints()))
                .AddAcquisitionState(dataComponent, acquisitionUnit, acquisitionConfiguration, new ConfigurationParameter(deviceParameters.ConfigurationParameters), fail, fail, true)
                .AddAnalysisState(dataComponent, acquisitionConfiguration, OfflineDeviceParametersFactory.CreateProgramming(capabilities, new AnalysisStateConstraints()), DataStream.Instance(null, null), fail)
                .AddCalibrationState(dataComponent, acquisitionUnit, acquisitionConfiguration, OfflineDeviceParametersFactory.CreateProgramming(capabilities, new CalibrationConstraints()), fail)
                .Build();
            BusinessStateMachine.ResumeAcquisition();
            BusinessStateMachine.GoToSetup();

            var device = Core.Devices.Items[0];
            var phasedArrayFactory = device.PhasedArrayTechnology.Connectors.Values.First().EquipmentBuilderFactory;
            var conventionalFactory = device.ConventionalTechnology.ProbeAssemblies.Values.First().EquipmentBuilderFactory;
            var probeDataSources = new ProbeDataSources(conventionalFactory, conventionalFactory, phasedArrayFactory,
                CreateProbeDataSource("Factory", true), CreateProbeDataSource("User", false), 128);

            Directory.CreateDirectory(Path.Combine(Folder, "Data"));
            var storage = new ModelStorageLocations(new StorageLocation(new StorageDevice(Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File)));
            // With no setup file, the start comes back on the temporary setup, else on the last one,
            // as 019 remembers them while their file is still there and reads as a setup (ReadSetup
            // hands back an empty one for a file it can't read), else on the default setup.
            bool isGivenSetup = setupFilePath != null, isTemporarySetup = false, isDefaultSetup = false;
            Minoza.Model.Tool.Setup setup = null;
            if (!isGivenSetup)
            {
                string setups = storage.GetSetupStorageLocation().FullPath;
                bool TryReadSetup(bool temporary) => SetupFiles.TryGetSetupPath(setups, temporary, out setupFilePath) && (setup = SetupFiles.ReadSetup(setupFilePath)).Business != null;
                isTemporarySetup = TryReadSetup(true);
                isDefaultSetup = !isTemporarySetup && !TryReadSetup(false);
                if (isDefaultSetup)
                    setup = SetupFiles.ReadSetup(setupFilePath = SetupFiles.GetDefaultSetupPath());
            }
            // No GPS receiver here, and Mono has no device query (WMI) to look for one.
            DebugOptions.DisableGeoLocationServices = true;
            Controller = new UltrasoundController(storage, probeDataSources, BusinessStateMachine, new ReadingSource(),
                new ApplicationDisplaySettings(NotificationLockProvider.Instance.PropertyChangedLock), new LocalSettings(),
                setupFilePath, isDefaultSetup, isTemporarySetup, "Default", false, new SystemInformation());

            // The display hands its GPU destination to the controller and to the calibration layouts.
            Controller.GpuDestination = GpuLayoutSource.GpuDestination = new GpuDestinationStandIn();

            StateMachine = new ModelStateMachine(Core, State.Setup, new[] { State.Setup, State.Acquisition, State.Analysis, State.Calibration }, fail);
            Controller.InitializeStateMachine(StateMachine);

            // The file service (with 021 for the older files) works the controller's files in a temporary folder.
            FileAccess = new X3FileAccess(Minoza.FileAccess.FreedomFile.ApplicationType.MXU, SetupFiles.DefaultSetupName, new LegacyFileAdapter.LegacyFileConverter()) { BusinessCore = Core, UltrasoundController = Controller };
            Controller.DelegatedFileAccess = FileAccess;
            Directory.CreateDirectory(Path.Combine(Folder, "Temp"));
            FileAccess.CreateStreams(new StorageLocation(new StorageDevice(Folder), "Temp", AccessRights.ReadOnly, nameof(LocationTypes.Temporary)));
            // The palettes come only from a setup: with no setup file, the instrument runs on the
            // setup it comes back on, or on the default setup, shipped beside the program's binaries;
            // as the controller was told, only a temporary setup starts as changed.
            if (!isGivenSetup)
            {
                Controller.ApplySetup(setup);
                Controller.DisplaySettings.SetIsSetupChange(isTemporarySetup);
            }

            // The device's digital inputs do what the program does: toggle acquisition and analysis
            // as the state machine's pause does, save the scan into the data folder as the file
            // service's save does, under the next name of the file controller's generator.
            var fileController = Controller.FileController;
            Controller.Devices.Items[0].UpdateDigitalInputActions(new Dictionary<DigitalInputCommand, Action>
            {
                { DigitalInputCommand.ToggleAcquisitionAnalysisState, StateMachine.PauseOrResume },
                { DigitalInputCommand.SaveData, () => fileController.SaveData(storage.Data, fileController.SaveNameGenerator.GetNextDate(storage.Data) + fileController.DataFileExtension()) },
            });
        }

        public void Dispose()
        {
            Controller.Dispose();
            FileAccess.Dispose();
            BusinessStateMachine.Dispose();
            DataStream.Reset();
        }

        private ProbeDataSource CreateProbeDataSource(string name, bool isReadOnly)
        {
            string folder = Path.Combine(Folder, name);
            Directory.CreateDirectory(folder);
            return new ProbeDataSource(
                new XmlConventionalDataBase(ProbeSourceFactory.CreateConventionalTransducerSource(folder, isReadOnly), ProbeSourceFactory.CreateConventionalWedgeSource(folder, isReadOnly)),
                new XmlPhasedArrayDataBase(ProbeSourceFactory.CreatePhasedArrayTransducerSource(folder, isReadOnly), ProbeSourceFactory.CreatePhasedArrayWedgeSource(folder, isReadOnly)));
        }
    }
}
