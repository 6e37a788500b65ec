/*
 * Event data that carries the adapter information for a phased array connector event in a public
 * field.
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
