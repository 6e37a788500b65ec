using System;
using System.Runtime.InteropServices;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// A single 32-bit flag word. Equality and hashing compare the raw bits, so two statuses are
    /// equal only if every flag matches.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct CScanDataStatus	// Let OmniScan class handle the setter/getter.
    {
        private static readonly CScanDataStatus Default;

        // Wraps every cscan status bool into the uint32_t CScanDataStatus::_status.
        [FieldOffset(0)]	// Explicitly ensure binary compliance just in case.
        private StatusInternal _status;   // Let the class handle the setting and getting.

        public StatusInternal InternalStatus => _status;	// To ensure uint32_t comparison purpose

        //Properties, because field are public.
        public bool IsDetected
        {
            // Stored inverted as NotDetected, so an all-zero word means detected and synchronized.
            get => (GetFlag(StatusInternal.NotDetected) == false);
            set => SetFlag(StatusInternal.NotDetected, value == false);
        }

        public bool IsSaturated
        {
            get => GetFlag(StatusInternal.Saturated);
            set => SetFlag(StatusInternal.Saturated, value);
        }

        public bool IsSynchronized
        {
            get => (GetFlag(StatusInternal.NoSynchro) == false);
            set => SetFlag(StatusInternal.NoSynchro, value == false);
        }

        public bool IsOutOfRange
        {
            get => GetFlag(StatusInternal.OutOfRange);
            set => SetFlag(StatusInternal.OutOfRange, value);
        }
        public bool IsMissed
        {
            get => GetFlag(StatusInternal.Missed);
            set => SetFlag(StatusInternal.Missed, value);
        }

        public bool IsCleared
        {
            get => GetFlag(StatusInternal.Cleared);
            set => SetFlag(StatusInternal.Cleared, value);
        }

        public bool IsNoData
        {
            get => GetFlag(StatusInternal.IsNoData);
            set => SetFlag(StatusInternal.IsNoData, value);
        }

        public bool IsPositionValid
        {
            // A position is usable only when the point was not missed, was detected, was
            // synchronized and is in range.
            get => IsMissed == false && IsDetected && IsSynchronized && IsOutOfRange == false;
        }

        public bool IsAmplitudeValid
        {
            // Amplitude does not require detection or range, only that the point is synchronized
            // and not missed.
            get => IsMissed == false && IsSynchronized;
        }

        // Debug constructor
        public CScanDataStatus(CScanDataStatus status)
        {
            _status = status._status;
        }

        public CScanDataStatus(bool isDetected, bool isSaturated, bool isSynchronized, bool isOutOfRange, bool isMissed, bool isCleared, bool isNoData = false)
        {
            // Default is the all-zero word, so every flag starts cleared before the arguments are
            // applied.
            _status = Default._status;

            SetFlag(StatusInternal.NotDetected, (isDetected == false));
            SetFlag(StatusInternal.Saturated, isSaturated);
            SetFlag(StatusInternal.NoSynchro, (isSynchronized == false));
            SetFlag(StatusInternal.OutOfRange, isOutOfRange);
            SetFlag(StatusInternal.Missed, isMissed);
            SetFlag(StatusInternal.Cleared, isCleared);
            SetFlag(StatusInternal.IsNoData, isNoData);
        }

        // Operator extension
        public static bool operator ==(CScanDataStatus status1, CScanDataStatus status2)
        {
            return status1._status == status2._status;
        }

        public static bool operator !=(CScanDataStatus status1, CScanDataStatus status2)
        {
            return (status1 == status2) == false;
        }

        public override bool Equals(object obj)
        {
            // Unboxing throws when obj is not a CScanDataStatus, and a null obj throws as well.
            return Equals((CScanDataStatus)obj);
        }

        public bool Equals(CScanDataStatus status)
        {
            return this == status;
        }

        public override int GetHashCode()
        {
            // The raw flag word is the hash, matching the == operator.
            return (int)_status;
        }

        // An internal enum type telling which bit flag the status should update.
        [Flags]
        public enum StatusInternal
        {
            Saturated			= (1 << 0),
            NotDetected			= (1 << 1),
            NoSynchro			= (1 << 2),
            OutOfRange			= (1 << 3),
            Missed				= (1 << 4),
            Cleared				= (1 << 5),
            IsNoData			= (1 << 6),
            // No identified flags for (1 << 7), (1 << 8), (1 << 9)
        }

        // has two responsabilities, one to set and tell wich flag should be updated : SetFlag(StatusInternal internalFlag, bool value).
        private void SetFlag(StatusInternal status, bool value)
        {
            if (value == false)
            {
                // Clears only the given bits and leaves the others unchanged.
                _status &= ~status;
                return;
            }
            _status |= status;
        }

        // and the second one to tell wich flag is telling for wich property : GetFlag(StatusInternal internalFlag).
        private bool GetFlag(StatusInternal status)
        {
            // True only when every bit of a combined mask is set, not just any one of them.
            return (_status & status) == status;
        }
    };
}
