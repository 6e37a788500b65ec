using System;
using System.Collections.Generic;

using BaseUtil.Net.Data;
using BaseUtil.Net.Value;

using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Calibration.Tofd;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;

using Minoza.DataComponent;

using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.Validation;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Interface of business core class responsible for handling data acquisition, data processing, and system configuration.
    /// </summary>
    public interface IBusinessCore : IDisposable
    {
        /// <summary>
        /// Gets the devices.
        /// </summary>
        IDevices Devices { get; }

        /// <summary>
        /// Gets the software capabilities.
        /// </summary>
        ISoftwareCapabilities SoftwareCapabilities { get; }

        /// <summary>
        /// Gets the factory to create specimens from.
        /// </summary>
        ISpecimenFactory SpecimenFactory { get; }

        /// <summary>
        /// Gets or nullable <see cref="ISpecimen"/> under inspection.
        /// </summary>
        IObservableValue<ISpecimen> Specimen { get; }

        /// <summary>
        /// Gets the data storage type.
        /// </summary>
        IChoiceValue<DataStorageType> DataStorageType { get; }

        /// <summary>
        /// Gets or sets the raw cycle file.
        /// </summary>
        IRawCycleFile RawCycleFile { get; set; }

        /// <summary>
        /// Gets the setup changed watcher.
        /// </summary>
        ISetupChangedWatcher SetupChangedWatcher { get; }

        /// <summary>
        /// Gets the current state.
        /// </summary>
        State CurrentState { get; }

        /// <summary>
        /// Gets or sets the application sequences helper.
        /// </summary>
        ApplicationSequencesHelper ApplicationSequencesHelper { get; set; }

        /// <summary>
        /// Gets the data area manager.
        /// </summary>
        IDataAreaWithPlayback DataArea { get; }

        /// <summary>
        /// Gets the data pipeline.
        /// </summary>
        IDataPipeline DataPipeline { get; }

        /// <summary>
        /// Gets or sets the scan deck emulator.
        /// </summary>
        IHydraScanDeckEmulator ScanDeckEmulator { get; set; }

        /// <summary>
        /// Expose validity of Setup while considering whether there is data or not
        /// </summary>
        IObservableValue<bool> IsSetupValid { get; }

        /// <summary>
        /// Gets the encoding manager.
        /// </summary>
        IEncoding Encoding { get; }

        /// <summary>
        /// Gets the acquisition settings.
        /// </summary>
        IAcquisitionSettings AcquisitionSettings { get; }

        /// <summary>
        /// Gets the device parameters factory.
        /// </summary>
        IDeviceParametersFactory DeviceParametersFactory { get; }

        /// <summary>
        /// Validates the setup.
        /// </summary>
        /// <param name="setup">The business setup.</param>
        /// <param name="isLoadingData">A value indicating whether the setup is being applied as a result from loading data.</param>
        /// <returns>The validation types.</returns>
        HashSet<ValidationType> ValidateSetup(BusinessSetup setup, bool isLoadingData);

        /// <summary>
        /// Applies the setup.
        /// </summary>
        /// <param name="setup">The business setup.</param>
        /// <returns>The applied adjustment types.</returns>
        HashSet<AdjustmentType> ApplySetup(BusinessSetup setup);

        /// <summary>
        /// Applies the setup provided and returns only the applied adjustment types according to the existing receivers on loaded data.
        /// </summary>
        /// <param name="setup">The business setup.</param>
        /// <param name="hasReceiverMaps">Map of existing receivers</param>
        /// <returns>The applied adjustment types.</returns>
        HashSet<AdjustmentType> ApplySetup(BusinessSetup setup, IReadOnlyList<IReadOnlyDictionary<int, bool>> hasReceiverMaps);

        /// <summary>
        /// Extracts the setup.
        /// </summary>
        /// <returns>The business setup.</returns>
        BusinessSetup ExtractSetup();
    }
}
