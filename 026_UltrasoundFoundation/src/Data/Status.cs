/*
 * Packs a sample's detection, saturation, synchronization, range and data-availability conditions
 * into flag bits, with boolean accessors, derived validity checks and two ways to combine
 * statuses. Detection and synchronization are stored as negative flags, so the all-zero default
 * means detected, synchronized, unsaturated, in range and with data. Statuses convert to and from
 * a single byte.
 */
using System;
using System.Runtime.InteropServices;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Move this elsewhere if you need it.")]
    public struct Status
    {
        [Flags]
        private enum StatusInternal : int
        {
            NotDetected = 1,
            Saturated = 2,
            NoSynchro = 4,
            OutOfRange = 8,
            NoData = 16
        }
        ;

        /// <summary>
        /// Never assigned, so it holds no flags; the four-flag constructor and Reset copy it to
        /// start from the good state.
        /// </summary>
        public static readonly Status Default;

        private StatusInternal _status;

        public static int SizeOf
        {
            get { return Marshal.SizeOf(default(Status)); }
        }

        #region status accessors

        /// <summary>
        /// Reads and writes the inverted NotDetected bit, so setting true clears the flag.
        /// </summary>
        public bool IsDetected
        {
            get { return !GetFlag(StatusInternal.NotDetected); }
            set { SetFlag(StatusInternal.NotDetected, !value); }
        }

        public bool IsSaturated
        {
            get { return GetFlag(StatusInternal.Saturated); }
            set { SetFlag(StatusInternal.Saturated, value); }
        }

        public bool IsSynchronized
        {
            get { return !GetFlag(StatusInternal.NoSynchro); }
            set { SetFlag(StatusInternal.NoSynchro, !value); }
        }

        public bool IsOutOfRange
        {
            get { return GetFlag(StatusInternal.OutOfRange); }
            set { SetFlag(StatusInternal.OutOfRange, value); }
        }

        public bool IsNoData
        {
            get { return GetFlag(StatusInternal.NoData); }
            set { SetFlag(StatusInternal.NoData, value); }
        }

        #endregion

        #region High level statuses

        // Distance is valid if : Detected, Synchronised and InRange
        public bool IsPositionValid
        {
            // Saturation does not affect position validity; only detection, synchronization and
            // range do.
            get { return IsDetected && IsSynchronized && !IsOutOfRange;}
        }

        public bool IsAmplitudeValid
        {
            get { return IsSynchronized; }
        }

        #endregion High level statuses

        #region Construction and operators

        public Status(Status status)
        {
            _status = status._status;
        }

        public Status(bool isDetected,
                      bool isSaturated,
                      bool isSynchronized,
                      bool isOutOfRange)
        {
            // IsNoData is not a parameter, so it stays cleared.
            _status = Default._status;
            IsDetected = isDetected;
            IsSaturated = isSaturated;
            IsSynchronized = isSynchronized;
            IsOutOfRange = isOutOfRange;
        }

        [Obsolete("Use CombineBestCase or CombineWorseCase instead")]
        public void Combine(Status other)
        {
            _status |= other._status;
        }

        /// <summary>
        /// Saturated and OutOfRange are kept if either status has them, NotDetected and NoSynchro
        /// only if both do, and NoData is dropped. For example, NotDetected|Saturated combined with
        /// OutOfRange gives Saturated|OutOfRange, since the other status was detected.
        /// </summary>
        public Status CombineBestCase(Status other)
        {
            var otherFlags =  (_status | other._status) & (StatusInternal.Saturated | StatusInternal.OutOfRange);
            var commonFlags = _status & other._status & (StatusInternal.NotDetected | StatusInternal.NoSynchro);
            // Changes this value and returns a copy of the result.
            _status = otherFlags | commonFlags;
            return this;
        }

        public Status CombineWorstCase(Status other)
        {
            // Keeps every flag set in either status, so one bad condition marks the result.
            _status |= other._status;
            return this;
        }

        public void Reset()
        {
            _status = Default._status;
        }

        public static bool operator ==(Status status1, Status status2)
        {
            return status1._status == status2._status;
        }

        public static bool operator !=(Status status1, Status status2)
        {
            return !(status1 == status2);
        }

        public override bool Equals(object obj)
        {
            // The cast unboxes obj, so null throws and an object of another type fails the cast
            // instead of returning false.
            return this.Equals((Status)obj);
        }

        public bool Equals(Status status)
        {
            return this == status;
        }

        public override int GetHashCode()
        {
            return (int)_status;
        }

        public static explicit operator Status(Byte b)
        {
            // The byte is taken as the flag bits unchanged; all five flags fit in the low five
            // bits, so a status built through the accessors survives a trip through a byte.
            return new Status() { _status = (StatusInternal)b };
        }

        public static explicit operator Byte(Status status)
        {
            return (Byte)status._status;
        }

        #endregion

        private void SetFlag(StatusInternal status, Boolean value)
        {
            if (!value)
            {
                _status &= ~status;
            }
            else
            {
                _status |= status;
            }
        }

        private Boolean GetFlag(StatusInternal status)
        {
            // True only when every bit of the given mask is set.
            return ((_status & status) == status);
        }
    }
}
