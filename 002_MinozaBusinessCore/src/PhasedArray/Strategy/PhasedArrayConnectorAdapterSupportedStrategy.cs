/*
 * Adapter strategy for a connector that can hold one adapter. Initialize stores the connector's
 * collaborators and wraps ConfiguredAdapterValue in an observable whose setter runs
 * SetAdapterValue, so it must run before either ConfigureAdapter overload. Configuring from
 * adapter information creates and publishes a PhasedArrayAdapter the first time and afterwards
 * only changes its model. The setup overload forwards to the existing adapter. Publishing a new
 * adapter clears the connector's configured probe, and TryGetConnectedAdapter only reads back
 * ConnectedAdapter.
 */
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.PhasedArray;
using System;

namespace Minoza.BusinessCore.PhasedArray.Strategy
{
	internal class PhasedArrayConnectorAdapterSupportedStrategy : IPhasedArrayConnectorAdapterStrategy
	{
		/// <summary>
		/// This holds the concrete type, so the model can be changed and setups applied directly.
		/// </summary>
		public PhasedArrayAdapter ConfiguredAdapterValue { get; private set; }
		public ObservableValue<IPhasedArrayAdapter> ConfiguredAdapter { get; private set; }
		public IPhasedArrayAdapterInformation ConnectedAdapter { get; set; }

		private PhasedArrayConnector _connector;
		private IDataPipelineScopeFactory _dataPipelineScopableFactory;
		private BackupAndCompareGenerator _backupAndCompareGenerator;
		private PhasedArrayTechnologyCapabilities _technologyCapabilities;

		private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
		private readonly ConnectorIdentifierGenerator _connectorIdentifierGenerator;
		private readonly ConfigurationParameter _configParams;
		private INotificationLock _notificationLock;

		public PhasedArrayConnectorAdapterSupportedStrategy(ISetupChangedEventRaiser setupChangedEventRaiser, ConnectorIdentifierGenerator connectorIdentifierGenerator, ConfigurationParameter configParams)
		{
			_setupChangedEventRaiser = setupChangedEventRaiser;
			_connectorIdentifierGenerator = connectorIdentifierGenerator;
			_configParams = configParams;
		}

		public void Initialize(PhasedArrayConnector connector, IDataPipelineScopeFactory dataPipelineScopableFactory, BackupAndCompareGenerator backupAndCompareGenerator, PhasedArrayTechnologyCapabilities technologyCapabilities, INotificationLock notificationLock)
		{
			// All five arguments are required, and the exception names no parameter.
			if (connector == null || dataPipelineScopableFactory == null || backupAndCompareGenerator == null ||
			    technologyCapabilities == null || notificationLock == null)
				throw new ArgumentNullException();
			_connector = connector;
			_dataPipelineScopableFactory = dataPipelineScopableFactory;
			_backupAndCompareGenerator = backupAndCompareGenerator;
			_technologyCapabilities = technologyCapabilities;
			_notificationLock = notificationLock;

			ConfiguredAdapterValue = null;
			// The getter and setter delegate to ConfiguredAdapterValue and SetAdapterValue, which
			// keeps the property and the observable in step.
			ConfiguredAdapter = new ObservableValueBuilder<IPhasedArrayAdapter>(nameof(PhasedArrayConnectorAdapterSupportedStrategy)) { NotificationLock = _notificationLock }
				.SetValue(() => ConfiguredAdapterValue, SetAdapterValue)
				.SetReadOnly(true)
				.BuildResult(nameof(ConfiguredAdapter));
			ConnectedAdapter = null;
		}

		public void ConfigureAdapter(IPhasedArrayAdapterInformation adapterInformation)
		{
			if (adapterInformation == null)
				throw new ArgumentNullException(nameof(adapterInformation));
			// When the current adapter already matches, the method returns without any change.
			if (PhasedArrayAdapter.IsAdapterConfiguredAsAdapterInformation(ConfiguredAdapter.Value, adapterInformation))
				return;

			if (ConfiguredAdapter.Value == null)
			{
				// On first configuration, connectors are added from the capabilities before the
				// adapter is published, and publishing it also clears the connector's probe.
				var adapter = new PhasedArrayAdapter(adapterInformation, _dataPipelineScopableFactory, _connector, _backupAndCompareGenerator, _technologyCapabilities, _setupChangedEventRaiser, _connectorIdentifierGenerator, _configParams, _notificationLock);
				adapter.AddConnectorsFromCapabilities();
				ConfiguredAdapter.SetValue(adapter);
			}
			else
			{
				// Here the existing adapter object is kept, so its connectors and the configured
				// probe stay.
				ConfiguredAdapterValue.Model = adapterInformation.Model;
			}
		}

		public void ConfigureAdapter(PhasedArrayAdapterSetup setup)
		{
			if (setup == null)
				throw new ArgumentNullException(nameof(setup));
			// An adapter must already be configured through the other overload, otherwise
			// ConfiguredAdapterValue is null here.
			ConfiguredAdapterValue.ApplySetup(setup);
		}

		public bool TryGetConnectedAdapter(out IPhasedArrayAdapterInformation adapterInformation)
		{
			adapterInformation = ConnectedAdapter;
			return adapterInformation != null;
		}

		/// <summary>
		/// Any value that is not a PhasedArrayAdapter ends up stored as null.
		/// </summary>
		private void SetAdapterValue(IPhasedArrayAdapter value)
		{
			// Set the configured probe to null, because probes could be dependent of the adapter.
			ConfiguredAdapterValue = value as PhasedArrayAdapter;

			// Setting null leaves the configured probe as it is.
			if (value != null)
			{
				_connector.ConfiguredProbe.SetValue(null);
			}
		}
	}
}
