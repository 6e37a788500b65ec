using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.PhasedArray;

namespace Minoza.BusinessCore.PhasedArray.Strategy
{
    /// <summary>
    /// Strategy to handle connection and configuration of a phased array adapter.
    /// </summary>
    internal interface IPhasedArrayConnectorAdapterStrategy
    {
        /// <summary>
        /// Access the configured adapter (without notification and event).
        /// </summary>
        PhasedArrayAdapter ConfiguredAdapterValue { get; }

        /// <summary>
        /// Access the configured adapter observable value.
        /// </summary>
        ObservableValue<IPhasedArrayAdapter> ConfiguredAdapter { get; }

        /// <summary>
        /// Access the cannected adapter informations.
        /// </summary>
        IPhasedArrayAdapterInformation ConnectedAdapter { get; set; }

        /// <summary>
        /// Initialize the strategy.
        /// </summary>
        /// <param name="connector">Connector owning this strategy.</param>
        /// <param name="dataPipelineScopableFactory">Data pipeline scopable for handling cross product.</param>
        /// <param name="backupAndCompareGenerator">Backup and compare generator to handle setup validation.</param>
        /// <param name="technologyCapabilities">Capabilities to access the connector.</param>
        /// <param name="notificationLock">Locker use when changing the configured adapter.</param>
        void Initialize(PhasedArrayConnector connector, IDataPipelineScopeFactory dataPipelineScopableFactory, BackupAndCompareGenerator backupAndCompareGenerator,
                        PhasedArrayTechnologyCapabilities technologyCapabilities, INotificationLock notificationLock);

        /// <summary>
        /// Try getting the adapter information.
        /// </summary>
        /// <param name="adapterInformation">Adapter information retrieved from the hardware.</param>
        /// <returns>True if the adapter was detected, false if not turnon or not connected.</returns>
        bool TryGetConnectedAdapter(out IPhasedArrayAdapterInformation adapterInformation);

        /// <summary>
        /// Configures an adapter with the given information.
        /// </summary>
        /// <param name="adapterInformation">The information structure of the adapter to use.</param>
        void ConfigureAdapter(IPhasedArrayAdapterInformation adapterInformation);

        /// <summary>
        /// Configures an adapter with the given setup.
        /// </summary>
        /// <param name="setup">The setup structure of the adapter to use.</param>
        /// <exception cref="BackupException">In case cross products are setup and not activated.</exception>
        void ConfigureAdapter(PhasedArrayAdapterSetup setup);
    }
}
