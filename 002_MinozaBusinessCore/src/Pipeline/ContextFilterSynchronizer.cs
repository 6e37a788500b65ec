/*
 * Keeps a one-element ID collection in step with a source context configuration. Each
 * SourceChanged event swaps the set's single ID for the configuration's current ContextId, passed
 * through the supplied converter. The constructor subscribes to the event and Dispose
 * unsubscribes, so updates continue until Dispose is called.
 */
using BaseUtil.Net.Extensions;

using Minoza.BusinessCore.Data;
using Minoza.DataComponent.ProcessConfiguration;
using System;

namespace Minoza.BusinessCore.Pipeline
{
	internal class ContextFilterSynchronizer : IDisposable
	{
		#region API

		public uint ContextId => _sourceContextConfiguration.ContextId;

		public uint DataId => _dataComponentIdConverter(ContextId);

		public ContextFilterSynchronizer(ISourceContextConfiguration sourceContextConfiguration, ISwappableIdCollection destinationIdSet, ContextIdConverterHandler dataComponentIdConverter)
		{
			sourceContextConfiguration.ThrowIfNull();
			destinationIdSet.ThrowIfNull();
			dataComponentIdConverter.ThrowIfNull();

			// OnSourceChanged replaces only First, so the set must hold exactly one ID when the
			// synchronizer is built.
			if (destinationIdSet.Count != 1)
			{
				throw new ArgumentException("Received context ID set must contain one and only one ID.");
			}

			_sourceContextConfiguration = sourceContextConfiguration;
			_destinationSet = destinationIdSet;
			_dataComponentIdConverter = dataComponentIdConverter;

			_sourceContextConfiguration.SourceChanged += OnSourceChanged;
		}

		#endregion

		#region Delegates

		internal delegate uint ContextIdConverterHandler(uint id);

		#endregion

		#region Private

		private void OnSourceChanged(object sender, EventArgs eventArgs)
		{
			// DataId is computed when the event fires, so the converter sees the configuration's
			// ContextId as it is after the change.
			var newDataId = DataId;
			_destinationSet.Swap(_destinationSet.First, newDataId);
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			_sourceContextConfiguration.SourceChanged -= OnSourceChanged;
		}

		#endregion

		#region Fields

		private readonly ISourceContextConfiguration _sourceContextConfiguration;
		private readonly ISwappableIdCollection _destinationSet;
		private readonly ContextIdConverterHandler _dataComponentIdConverter;

		#endregion
	}
}
