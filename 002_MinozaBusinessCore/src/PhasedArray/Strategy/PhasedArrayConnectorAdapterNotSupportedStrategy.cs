/*
 * Adapter strategy for a connector that cannot hold adapters. Initialize builds an observable
 * whose initial value is null and uses only the notification lock. Both ConfigureAdapter overloads
 * and TryGetConnectedAdapter throw NotSupportedException.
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
	internal class PhasedArrayConnectorAdapterNotSupportedStrategy : IPhasedArrayConnectorAdapterStrategy
	{
		private const string ExceptionMessage = "This connector cannot contain adapters.";
		/// <summary>
		/// This is always null, so the observable built in Initialize starts empty.
		/// </summary>
		public PhasedArrayAdapter ConfiguredAdapterValue { get { return null; } }
		public ObservableValue<IPhasedArrayAdapter> ConfiguredAdapter { get; private set; }
		public IPhasedArrayAdapterInformation ConnectedAdapter { get; set; }

		public void Initialize(PhasedArrayConnector connector, IDataPipelineScopeFactory dataPipelineScopeableFactory, BackupAndCompareGenerator backupAndCompareGenerator, PhasedArrayTechnologyCapabilities technologyCapabilities, INotificationLock notificationLock)
		{
			// The connector, factory, generator and capabilities passed in are ignored here.
			ConfiguredAdapter = new ObservableValueBuilder<IPhasedArrayAdapter>(nameof(PhasedArrayConnectorAdapterNotSupportedStrategy)) { NotificationLock = notificationLock }
				.SetValue(ConfiguredAdapterValue)
				.BuildResult(nameof(ConfiguredAdapter));
		}

		public void ConfigureAdapter(IPhasedArrayAdapterInformation adapterInformation)
		{
			throw new NotSupportedException(ExceptionMessage);
		}

		public void ConfigureAdapter(PhasedArrayAdapterSetup setup)
		{
			throw new NotSupportedException(ExceptionMessage);
		}

		/// <summary>
		/// This throws rather than returning false, so callers must not query connected adapters
		/// through this strategy.
		/// </summary>
		public bool TryGetConnectedAdapter(out IPhasedArrayAdapterInformation adapterInformation)
		{
			throw new NotSupportedException(ExceptionMessage);
		}
	}
}
