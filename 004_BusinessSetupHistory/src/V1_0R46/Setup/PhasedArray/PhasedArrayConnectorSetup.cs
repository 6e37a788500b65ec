using System;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
{
    /// <summary>
    /// The setup of a connector of an adapter
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// The probe setup
        /// </summary>
        public PhasedArrayProbeSetup Probe;

        /// <summary>
        /// The adapter setup
        /// </summary>
        public PhasedArrayAdapterSetup Adapter;

        /// <summary>
        /// boolean to know if the channel link to the connector has to apply Pulse Safety the channel (HMU 400 specific)
        /// </summary>
        public bool PulseSafety;

        /// <summary>
        /// The polarity of the signal when using the pulser of this connector
        /// </summary>
        public PulserPolarity PulserPolarity;

        /// <summary>
        /// A constant offset for the elements, in case of a transducer placed not exactly under the wedge, in a specific orientation.
        /// 
        /// ElementFirstIndex are computed as follows :
        /// -if orientation is Normal : ElementFirstIndex = ElementIndexOffset
        /// -if orientation is Opposite : ElementFirstIndex = ElementQuantity + ElementGap - 1 + ElementIndexOffset
        /// 
        /// Most probe models do not use this property.
        /// </summary>
        public uint PulserElementOffset;

        /// <summary>
        /// The same as PulserElementOffset for the receivers.
        /// </summary>
        public uint ReceiverElementOffset;

        /// <summary>
        /// indicate if the connector has a receiver
        /// </summary>
        public bool HasReceiver;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public bool Equals( PhasedArrayConnectorSetup other )
        {
            if( other == null )
            {
                return false; // Only the same type is equal => No need to test further
            }

            if( ReferenceEquals( this, other ) )
            {
                return true; // same reference is the same object => No need to test further
            }

            // Probe and Adapter go through the static object.Equals, where two nulls are equal and
            // one null is not.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   PulserPolarity == other.PulserPolarity &&
                   PulserElementOffset == other.PulserElementOffset &&
                   ReceiverElementOffset == other.ReceiverElementOffset &&
                   Equals( Probe, other.Probe ) &&
                   Equals( Adapter, other.Adapter ) &&
                   HasReceiver == other.HasReceiver;
        }

        /// <inheritdoc />
        public override bool Equals( object other )
        {
            // The as-cast maps a null or foreign object to null, which the typed Equals rejects.
            return Equals( other as PhasedArrayConnectorSetup );
        }

        public override int GetHashCode()
        {
            // Every instance gets the same hash, so the hash never contradicts Equals.
            return 0;
        }
    }
}
