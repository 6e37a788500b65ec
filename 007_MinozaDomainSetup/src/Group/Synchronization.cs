/*
 * Gate synchronization mode; the gate id and triggering event are nullable and stay null unless
 * set.
 */
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Group
{
    public class Synchronization
    {
        public SynchronizationMode mode { get; set; }
        public uint? gateId { get; set; }
        public TimeDetection? triggeringEvent { get; set; }
    }
}
