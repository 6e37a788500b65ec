/*
 * Root model interface that gathers the sub-models behind read-only properties. These include
 * devices, specimen, inspection, geolocation, files, storage, calibration, layouts, indications,
 * readings, display, state machine, palettes, encoder presets, events, acquisition and digital
 * outputs. It also extends ISetupApplier with setup validation, setup reading and a default setup.
 */
using Minoza.Model.DigitalOutput;
using Minoza.Model.Inspection.Encoder.Preset;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.Specimen;
using Minoza.Model.Layout;
using Minoza.Model.Indication;
using Minoza.Model.Reading;
using Minoza.Model.Display;
using Minoza.Model.File;
using Minoza.Model.Validation;
using Minoza.Model.Inspection;
using Minoza.Model.Data;
using Minoza.Model.Probe;
using Minoza.Model.Display.Palette;
using Minoza.Model.Tool;
using Minoza.Model.Version;
using Minoza.DataComponent;

namespace Minoza.Model
{
    public interface IUltrasoundController : ISetupApplier
    {
        IDevices Devices { get; }
        ISpecimen Specimen { get; }
        IInspection Inspection { get; }
        IGeoLocation GeoLocation { get; }
        IFileTraceability FileTraceability { get; }
        ISoftwareInformationSettings SoftwareInformationSettings { get; }
        ILocalSettings LocalSettings { get; }
        ISetupComparer SetupComparer { get; }
        IDebugMenuClearCommand DebugMenuClearCommand { get; }
        IProbeDataSources ProbeSources { get; }
        IFileController FileController { get; }
        IStorageController StorageController { get; }

        // Model interfaces
        IModelGpu ModelGpu { get; }

        // Calibration
        ICalibrationModel CalibrationModel { get; }

        // Layout
        IScanPlanLayouts ScanPlanLayouts { get; }

        // Indication
        IIndicationTable IndicationTable { get; }

        // Readings
        IReadingsSettings ReadingsSettings { get; }

        // Display
        IDisplaySettings DisplaySettings { get; }

        // State Machine
        IStateMachine StateMachine { get; }

        IPalettes Palettes { get; }

        IEncoderPresets EncoderPresets { get; }

        IEvents Events { get; }

        IHydraScanDeckEmulator ScanDeckEmulator { get; }

        IAcquisitionController AcquisitionController { get; }

        IDigitalOutputObserver DigitalOutputObserver { get; }

        /// <summary>
        /// Takes a setup and an isLoadingData flag and returns an IValidationResult for that setup.
        /// </summary>
        IValidationResult ValidateSetup(Tool.Setup setup, bool isLoadingData);

        /// <summary>
        /// Both return the setup as a string array: one from the current setup, the other from the
        /// file at filePath.
        /// </summary>
        string[] GetCurrentSetup();
        string[] ReadSetup(string filePath);

        /// <summary>
        /// Takes a Tool.Setup, the same type that ExtractFullSetup returns and ApplySetup accepts.
        /// </summary>
        void SetDefaultSetup(Tool.Setup defaulSetup);
    }
}
