/*
 * Event data that hands a probe of a connector to event handlers.
 */
using System;


namespace Minoza.BusinessCore.PhasedArray.Events
{
	public class PhasedArrayConnectorProbeEventArgs : EventArgs
	{
		public IPhasedArrayProbe Probe;

		public PhasedArrayConnectorProbeEventArgs(IPhasedArrayProbe probe)
		{
			Probe = probe;
		}
	}
}
