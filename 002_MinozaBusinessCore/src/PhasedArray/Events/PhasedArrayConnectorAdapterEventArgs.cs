/*
 * Event data that hands the adapter information of a connector to event handlers.
 */
using System;


namespace Minoza.BusinessCore.PhasedArray.Events
{
	public class PhasedArrayConnectorAdapterEventArgs : EventArgs
	{
		public IPhasedArrayAdapterInformation Adapter;

		public PhasedArrayConnectorAdapterEventArgs(IPhasedArrayAdapterInformation adapter)
		{
			Adapter = adapter;
		}
	}
}
