using System;
using System.Collections.Generic;

using BaseUtil.Net.Data;
using BaseUtil.Net.Value;

using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Tofd;
using Minoza.BusinessCore.Configuration;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Signal;
using Minoza.BusinessCore.Specimen;

using Minoza.DataComponent;

using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Validation;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// IBusinessCore is an IDisposable interface but doesn't implement Idisposable pattern. This is to avoid IOC container dispose the interface and thus, triggering
    /// the whole Dispose behavior.  Calls to Dispose are performed in ApplicationContextHelper.
    /// </summary>
    public interface IBusinessCore : ISscanFactorsChangedNotifier, IDisposable
    {
        /// <summary>
        /// Occurs when a validation problem takes place. This may include different reasons how a validation problem can
        /// be triggered.
        /// </summary>
        event ParameterAdjustedHandler ParameterAdjusted;

        /// <summary>
        /// Raised separately from ParameterAdjusted when computed TFM delays are invalid.
        /// </summary>
        event InvalidTfmDelaysHandler InvalidTfmDelays;

        /// <summary>
        /// The data pipeline. It is the main entry point for sending A-scan data.
        /// </summary>
        /// <seealso cref="Minoza.BusinessCore.Pipeline.IDataPipeline" />
        IDataPipeline DataPipeline { get; }

        /// <summary>
        /// The data area.
        /// </summary>
        IDataAreaWithPlayback DataArea { get; }

        /// <summary>
        /// Instance representing overall acquisition settings
        /// </summary>
        IAcquisitionSettings AcquisitionSettings { get; }

        /// <summary>
        /// An enumerable containing all available context groups.
        /// </summary>
        IContextGroupList ContextGroups { get; }

        /// <summary>
        /// The mechanical axes collection.
        /// </summary>
        IMechanical Mechanical { get; }

        /// <summary>
        /// The mechanical axes encoding collection.
        /// </summary>
        IEncoding Encoding { get; }

        /// <summary>
        /// Observable because the specimen can be replaced, so holders must re-read it on change
        /// rather than cache it.
        /// </summary>
        IObservableValue<ISpecimen> Specimen { get; }

        ISpecimenFactory SpecimenFactory { get; }

        /// <summary>
        /// Choice value: only listed storage types can be selected.
        /// </summary>
        IChoiceValue<DataStorageType> DataStorageType { get; }

        /// <summary>
        /// Technologies this instance supports. Check here before creating groups of a given
        /// technology.
        /// </summary>
        IEnumerable<Technology> SupportedTechnologies { get; }

        /// <summary>
        /// Returns the technology to calculate the different settings for a
        /// conventional instrument.
        /// </summary>
        IConventionalTechnology ConventionalTechnology { get; }

        /// <summary>
        /// Returns the technology to calculate the different settings for a
        /// Phased array instrument.
        /// </summary>
        IPhasedArrayTechnology PhasedArrayTechnology { get; }

        /// <summary>
        /// Returns the technology to calculate the different settings for a
        /// Full Matrix capture instrument.
        /// </summary>
        IFullMatrixCaptureTechnology FullMatrixCaptureTechnology { get; }

        /// <summary>
        /// Entry point for calibration operations on the current setup.
        /// </summary>
        ICalibrationService CalibrationService { get; }

        /// <summary>
        /// This method is used for testing and for legacy data. It would perform a complete validation of the setup.
        /// </summary>
        /// <param name="setup">Setup to be tested.</param>
        /// <param name="isLoadingData">True if loading from setup, setup is consider to be incoherent</param>
        /// <returns>An HashSet Type of validation problems found. This list is empty if no problems were found.</returns>
        HashSet<ValidationType> ValidateSetup(BusinessSetup setup, bool isLoadingData);

        /// <summary>
        /// Apply the current setup to business core and returns validation problems
        /// </summary>
        /// <param name="setup">the setup to apply</param>
        /// <returns>a list of validation problems that are produced when applying the setup</returns>
        HashSet<AdjustmentType> ApplySetup(BusinessSetup setup);

        /// <summary>
        /// Extracts a setup with all context groups.
        /// </summary>
        /// <returns>The setup with all context groups.</returns>
        BusinessSetup ExtractSetup();

        /// <summary>
        /// Boolean telling if the current setup in business core is valid, ie validation produce no messages
        /// </summary>
        IObservableValue<bool> IsSetupValid { get; }

        /// <summary>
        /// Watches for changes that invalidate an ongoing calibration and can cause a crash during the inspection.
        /// </summary>
        ISetupChangedWatcher SetupChangedWatcher { get; }

        /// <summary>
        /// Gets the current state
        /// </summary>
        State CurrentState { get; }

        /// <summary>
        /// iFree settings repository.
        /// </summary>
        IHydraScanDeckEmulator HydraScanDeckEmulator { get; set; }

        /// <summary>
        /// Tries to get the connector for a specific context group.
        /// </summary>
        /// <param name="contextGroup">The context's group.</param>
        /// <param name="conventionalConnector">The connector of the context group.</param>
        /// <returns>True if the connecter was found for the connector's group, false otherwise.</returns>
        bool TryGetConnector(IContextGroup contextGroup, out IConventionalConnector conventionalConnector);

        /// <summary>
        /// Tries to get the connector for a specific context group.
        /// </summary>
        /// <param name="contextGroup">The context's group.</param>
        /// <param name="phasedArrayConnector">The connector of the context group.</param>
        /// <returns>True if the connecter was found for the connector's group, false otherwise.</returns>
        bool TryGetConnector(IContextGroup contextGroup, out IPhasedArrayConnector phasedArrayConnector);

        /// <summary>
        /// Tries to get the connector for a specific identifier.
        /// </summary>
        /// <param name="identifier">The connector's identifier.</param>
        /// <param name="conventionalConnector">The connector of the context group.</param>
        /// <returns>True if the connecter exists for the identifier, false otherwise.</returns>
        bool TryGetConnector(ConnectorIdentifier identifier, out IPhasedArrayConnector conventionalConnector);

        /// <summary>
        /// Tries to get the connector for a specific identifier.
        /// </summary>
        /// <param name="identifier">The connector's identifier.</param>
        /// <param name="phasedArrayConnector">The connector of the context group.</param>
        /// <returns>True if the connecter found for the identifier, false otherwise.</returns>
        bool TryGetConnector(ConnectorIdentifier identifier, out IConventionalConnector phasedArrayConnector);

        /// <summary>
        /// Create an TofdCalibrations object from the targetGroup's probe and wedge parameters
        /// </summary>
        /// <param name="targetGroup">TOFD Transmission</param>
        /// <param name="reporter">Step execution reporter</param>
        /// <returns>an ITofdCalibrations object used to calculate specimen thickness from A-scan synchronisastion</returns>
        ITofdCalibrations CreateTofdCalibrations(IPhasedArrayConventionalContextGroup targetGroup, ITofdCalibrationReporter reporter);

        /// <summary>
        /// Gets the axis that represents the universe position at the scan and index axis - Aka: start position, end position, resolution and count
        /// </summary>
        IReadOnlyDiscreteAxis MergedDataAreaAxis { get; }

        /// <summary>
        /// Allocator is held by the business core and can be read back with GetBusinessAllocator.
        /// </summary>
        void SetBusinessAllocator(IGpuBufferAllocator allocator);

        /// <summary>
        /// Returns whatever was last set through SetBusinessAllocator.
        /// </summary>
        IGpuBufferAllocator GetBusinessAllocator();

        // This method was added to avoid the serialization of BusinessCore when required by IFormationScan
        string ExtractHsgConfig();

        /// <summary>
        /// Gets the validator for law file
        /// </summary>
        /// <returns></returns>
        LawFileValidator GetLawFileValidator();

        /// <summary>
        /// TOFD lateral wave operations on acquired data.
        /// </summary>
        ILateralWave LateralWave { get; }
        /// <summary>
        /// Settable and shared, so whoever assigns it replaces it for all users of this core.
        /// </summary>
        IRawCycleFile RawCycleFile { get; set; }
        /// <summary>
        /// Settable helper. It may be null until assigned.
        /// </summary>
        ApplicationSequencesHelper ApplicationSequencesHelper { get; set; }
    }
}
