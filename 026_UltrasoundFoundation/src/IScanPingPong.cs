/*
 * Exposes a cycle ID, Next and Write for cycles of TCycleType, start and stop acquisition hooks,
 * new-data and overflow events, and written and read counts whose getters are named to clear them.
 */
using System; // obsolete
using UltrasoundFoundation.Events;

namespace UltrasoundFoundation
{
    [Obsolete("Copy this elsewhere if you need it, it does not belong in this project")]
    public interface IScanPingPong<TCycleType>
    {
        event NewDataAvailableHandler NewDataAvailable;
        event OverflowHandler Overflowed;
        ulong CycleID { get; }
        void Next();
        void Write(TCycleType cycle);
        void OnAcquisitionStart();
        void OnAcquisitionStop();
        int GetAndClearWrittenDataCount();
        int GetAndClearReadDataCount();
    }
}
