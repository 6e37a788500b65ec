using System;
using System.IO;
using System.Linq;
using BaseUtil.Net.Utilities;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.FiniteStateMachine;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.DataComponent;
using X3FileAccess = Minoza.FileAccess.FreedomFile.X3FileAccess;
using Minoza.Foundation.Storage;
using Minoza.Model;
using Minoza.Model.Display;
using Minoza.Model.File;
using Minoza.Model.Probe;
using Minoza.Model.Probe.Persistence;
using Minoza.Model.Probe.Persistence.Conventional;
using Minoza.Model.Probe.Persistence.PhasedArray;
using Minoza.Model.ReadingDataSource;
using Minoza.Model.Version;
using MinozaBusinessCore.Tests;

namespace MinozaModelImplementation.Tests
{
    /// <summary>
    /// The application's start over the offline stand-in instrument: a BusinessCore, its state
    /// machine with the four states the model's state machine names, the UltrasoundController and
    /// the model state machine, with catalogs in a temporary folder.
    /// </summary>
    internal sealed class ModelEnvironment : IDisposable
    {
        private const ModuleType Module = ModuleType.Freedom_32x128;

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "MinozaModel-" + Guid.NewGuid().ToString("N"));
        public readonly BusinessCore Core;
        public readonly X3FileAccess FileAccess;
        public readonly IBusinessStateMachine BusinessStateMachine;
        public readonly UltrasoundController Controller;
        public readonly ModelStateMachine StateMachine;

        public ModelEnvironment()
        {
            Directory.CreateDirectory(Folder);
            var factory = new OfflineDeviceParametersFactory();
            var capabilities = factory.CreateDeviceCapabilities(Module);
            var deviceParameters = factory.CreateDeviceParameters(capabilities, new DeviceInformation((ulong)Module, (ulong)PlatformType.MX, "MX-0"));
            var dataComponent = new DataComponentStandIn();
            Core = new BusinessCore(deviceParameters, new TfmCalculatorFactory(), State.Setup, dataComponent, false, new SoftwareCapabilities(false, false, 1, false), factory);

            // Without hardware every state is programmed by the Offline builder, each with its state's constraints;
            // acquisition keeps the programming the device started with, as an instrument does.
            var acquisitionConfiguration = new AcquisitionConfigurationStandIn();
            Action<string> fail = message => throw new InvalidOperationException(message);
            BusinessStateMachine = new StateMachineBuilder(Core)
                .AddSetupState(Programming(capabilities, new SetupStateConstraints()))
                .AddAcquisitionState(dataComponent, dataComponent.AcquisitionUnits.First(), acquisitionConfiguration, Core.InternalDevices[0].GroupConfigurationParameter, fail, fail)
                .AddAnalysisState(dataComponent, acquisitionConfiguration, Programming(capabilities, new AnalysisStateConstraints()), DataStream.Instance(null, null), fail)
                .AddCalibrationState(dataComponent, dataComponent.AcquisitionUnits.First(), acquisitionConfiguration, Programming(capabilities, new CalibrationConstraints()), fail)
                .Build();
            BusinessStateMachine.GoToSetup();

            var device = Core.Devices.Items[0];
            var phasedArrayFactory = device.PhasedArrayTechnology.Connectors.Values.First().EquipmentBuilderFactory;
            var conventionalFactory = device.ConventionalTechnology.ProbeAssemblies.Values.First().EquipmentBuilderFactory;
            var probeDataSources = new ProbeDataSources(conventionalFactory, conventionalFactory, phasedArrayFactory,
                CreateProbeDataSource("Factory", true), CreateProbeDataSource("User", false), 128);

            var storage = new ModelStorageLocations(new StorageLocation(new StorageDevice(Folder), "Data", AccessRights.ReadOnly, nameof(LocationTypes.File)));
            // No GPS receiver here, and Mono has no device query (WMI) to look for one.
            DebugOptions.DisableGeoLocationServices = true;
            Controller = new UltrasoundController(storage, probeDataSources, BusinessStateMachine, new ReadingSource(),
                new ApplicationDisplaySettings(NotificationLockProvider.Instance.PropertyChangedLock), new LocalSettings(),
                Path.Combine(Folder, "Default.setup"), true, false, "Default", true, new SystemInformation());

            StateMachine = new ModelStateMachine(Core, State.Setup, new[] { State.Setup, State.Acquisition, State.Analysis, State.Calibration }, fail);
            Controller.InitializeStateMachine(StateMachine);

            // The file service works the controller's files in a temporary folder.
            FileAccess = new X3FileAccess(Minoza.FileAccess.FreedomFile.ApplicationType.MXU, "Default", null) { BusinessCore = Core, UltrasoundController = Controller };
            Controller.DelegatedFileAccess = FileAccess;
            Directory.CreateDirectory(Path.Combine(Folder, "Temp"));
            FileAccess.CreateStreams(new StorageLocation(new StorageDevice(Folder), "Temp", AccessRights.ReadOnly, nameof(LocationTypes.Temporary)));
        }

        private static ConfigurationParameter Programming(DeviceCapabilities capabilities, IStateConstraints constraints)
        {
            return new ConfigurationParameter(DataProgrammingDefaultBuilders.CreateForSetupState(capabilities, constraints).CreateDataProgramming(), () => 0UL, () => 0UL);
        }

        private ProbeDataSource CreateProbeDataSource(string name, bool isReadOnly)
        {
            string folder = Path.Combine(Folder, name);
            Directory.CreateDirectory(folder);
            return new ProbeDataSource(
                new XmlConventionalDataBase(ProbeSourceFactory.CreateConventionalTransducerSource(folder, isReadOnly), ProbeSourceFactory.CreateConventionalWedgeSource(folder, isReadOnly)),
                new XmlPhasedArrayDataBase(ProbeSourceFactory.CreatePhasedArrayTransducerSource(folder, isReadOnly), ProbeSourceFactory.CreatePhasedArrayWedgeSource(folder, isReadOnly)));
        }

        public void Dispose()
        {
            Controller.Dispose();
            FileAccess.Dispose();
            BusinessStateMachine.Dispose();
            DataStream.Reset();
            Directory.Delete(Folder, true);
        }

        private sealed class ModelStorageLocations : IModelStorageLocations
        {
            public ModelStorageLocations(IStorageLocation data) { Data = data; }
            public IStorageLocation Data { get; }
            public IStorageLocation GetSetupStorageLocation() => Data;
        }

        private sealed class ProbeDataSource : IProbeDataSource
        {
            public ProbeDataSource(IConventionalProbeSource conventional, IPhasedArrayProbeSource phasedArray)
            {
                Conventional = conventional;
                PhasedArray = phasedArray;
            }

            public IConventionalProbeSource Conventional { get; }
            public IPhasedArrayProbeSource PhasedArray { get; }
            public string Export(string destinationPath) => destinationPath;
            public void Import(string sourcePath, bool merge) { }
            public void Update() { }
        }

        private sealed class LocalSettings : ILocalSettings
        {
            public bool IsGeoLocationEnabled { get; set; }
            public string LastTraceabilityForm { get; set; }
            public void Save() { }
        }

        private sealed class SystemInformation : ISystemInformation
        {
            public ApplicationType ApplicationType => ApplicationType.MXU;
            public string ApplicationName => "Tests";
            public IVersionInformation VersionInformation { get; } = Minoza.Model.Version.VersionInformation.FromSoftwareInformationSetup(
                new Minoza.Model.Setup.SoftwareInformationSetup { MajorVersion = 1, FullSoftwareVersion = "1.0.0-release.0" });
        }

        private sealed class AcquisitionConfigurationStandIn : Minoza.DataComponent.IAcquisitionConfiguration
        {
            public PaceSource PaceSource { get; set; }
            public double Rate { get; set; } = 60;
            public uint MaxThroughput => 100000000;
            public event RateChangedHandler RateChanged { add { } remove { } }
        }
    }
}
