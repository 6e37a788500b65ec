/*
 * Ping-pong unit with a settable cycle ID and production time stamp, and a read-only initialized
 * flag.
 */
using System;

namespace UltrasoundFoundation
{
    [Obsolete("Copy this elsewhere if you need it, it does not belong in this project")]
    public interface IPingPongUnit
    {
        ulong CycleID { get; set; }
        int ProductionTimeStamp { get; set; }
        bool IsInitialized { get; }
    }
}
