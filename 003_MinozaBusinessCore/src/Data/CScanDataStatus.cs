using System;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Represents a status for the c-scan data (positions and amplitude).
    /// </summary>
    public struct CScanDataStatus
    {
        /// <summary>
        /// Defines the function to overwrite the default behavior of equals and operator ==
        /// </summary>
        public static bool operator ==(CScanDataStatus status1, CScanDataStatus status2)
        {
            // Equality compares the flag bits, so two statuses are equal only when every flag
            // matches.
            return status1._status == status2._status;
        }
        
        /// <summary>
        /// Defines the function to overwrite the default behavior of operator !=
        /// </summary>
        public static bool operator !=(CScanDataStatus status1, CScanDataStatus status2)
        {
            return !(status1 == status2);
        }

        /// <summary>
        /// Defines the status of the C-Scan data.
        /// </summary>
        [Flags]
        public enum StatusInternal
        {
            // Indicates an amplitude saturation.
            Saturated = 0x01,

            // Indicates an mismatch of the echo threshold.
            NotDetected = 0x02,

            // Indicates an error of synchronization.
            NoSynchro = 0x04,

            // Indicates the data are of out the C-Scan limits.
            OutOfRange = 0x08,

            // Indicates that a sequence has been missed.
            Missed = 0x10,

            // Indicates that the C-Scan data has been cleared.
            Cleared = 0x20,

            // Indicates that the data has never been initialized, results would be meaningless
            IsNoData = 0x40,
        }

        /// <summary>
        /// Obtains the internal status of the scan.
        /// </summary>
        public StatusInternal InternalStatus { get { return _status; } }

        /// <summary>
        /// Indicates that the ultrasonic signal is properly detected.
        /// </summary>
        /// <remarks>If flag <c>false</c>,
        /// the ultrasonic signal isn't detected in the selected gate.
        /// </remarks>
        public bool IsDetected
        {
            // Stored inverted, so the default all-zero status reads as detected and synchronized.
            get { return !GetFlag(StatusInternal.NotDetected); }
            set { SetFlag(StatusInternal.NotDetected, !value); }
        }

        /// <summary>
        /// Indicates that the ultrasonic signal is saturated.
        /// </summary>
        /// <remarks>ultrasonic signal saturated.</remarks>
        public bool IsSaturated
        {
            get { return GetFlag(StatusInternal.Saturated); }
            set { SetFlag(StatusInternal.Saturated, value); }
        }

        /// <summary>
        /// Indicates that the ultrasonic signal is properly synchronized.
        /// </summary>
        /// <remarks>If flag <c>false</c>,
        /// issue with synchronization.
        /// </remarks>
        public bool IsSynchronized
        {
            get { return !GetFlag(StatusInternal.NoSynchro); }
            set { SetFlag(StatusInternal.NoSynchro, !value); }
        }

        /// <summary>
        /// Indicates that the ultrasonic signal is out of the C-Scan window.
        /// </summary>
        /// <remarks>If flag <c>false</c>,
        /// the ultrasonic signal isn't out of the C-Scan window.
        /// </remarks>
        public bool IsOutOfRange
        {
            get { return GetFlag(StatusInternal.OutOfRange); }
            set { SetFlag(StatusInternal.OutOfRange, value); }
        }

        /// <summary>
        /// Indicates that the scan has been missed.
        /// </summary>
        /// <remarks>If flag <c>false</c>,
        /// the scan is valid.
        /// </remarks>
        public bool IsMissed
        {
            get { return GetFlag(StatusInternal.Missed); }
            set { SetFlag(StatusInternal.Missed, value); }
        }

        /// <summary>
        /// Indicates that the C-Scan data has been cleared.
        /// </summary>
        /// <remarks>If flag <c>false</c>,
        /// the C-Scan data have not been cleared.
        /// </remarks>
        public bool IsCleared
        {
            get { return GetFlag(StatusInternal.Cleared); }
            set { SetFlag(StatusInternal.Cleared, value); }
        }

        /// <summary>
        /// Indicates that the C-Scan has never received data since the module loading or configuration reception.
        /// </summary>
        public bool IsNoData
        {
            get { return GetFlag(StatusInternal.IsNoData); }
            set { SetFlag(StatusInternal.IsNoData, value); }
        }

        /// <summary>
        /// A position needs a detected, synchronized, in-range echo that was not missed.
        /// Saturation, cleared and no-data do not affect the result.
        /// </summary>
        public bool IsPositionValid
        {
            get
            {
                return !IsMissed && IsDetected && IsSynchronized && !IsOutOfRange;
            }
        }

        /// <summary>
        /// Amplitude stays valid even when nothing was detected or the echo is out of range. Only a
        /// missed sequence or lost synchronization invalidates it.
        /// </summary>
        public bool IsAmplitudeValid
        {
            get
            {
                return !IsMissed && IsSynchronized;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CScanDataStatus"/> class.
        /// </summary>
        /// <param name="status">The status.</param>
        public CScanDataStatus(CScanDataStatus status)
        {
            _status = status._status;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CScanDataStatus"/> class.
        /// </summary>
        /// <param name="isDetected">if set to <c>true</c> [is detected].</param>
        /// <param name="isSaturated">if set to <c>true</c> [is saturated].</param>
        /// <param name="isSynchronized">if set to <c>true</c> [is synchronized].</param>
        /// <param name="isOutOfRange">if set to <c>true</c> [is out of range].</param>
        /// <param name="isMissed">if set to <c>true</c> [is missed].</param>
        /// <param name="isCleared">if set to <c>true</c> [is cleared].</param>
        public CScanDataStatus(bool isDetected, bool isSaturated, bool isSynchronized, bool isOutOfRange, bool isMissed, bool isCleared, bool isNoData=false)
        {
            // Default is never assigned, so this starts from zero flags before each flag is set
            // explicitly.
            _status = Default._status;
            SetFlag(StatusInternal.NotDetected, !isDetected);
            SetFlag(StatusInternal.Saturated, isSaturated);
            SetFlag(StatusInternal.NoSynchro, !isSynchronized);
            SetFlag(StatusInternal.OutOfRange, isOutOfRange);
            SetFlag(StatusInternal.Missed, isMissed);
            SetFlag(StatusInternal.Cleared, isCleared);
            SetFlag(StatusInternal.IsNoData, isNoData);
        }

        private static readonly CScanDataStatus Default;

        #region Override of ValueType

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current instance.</param>
        /// <returns>
        /// <c>true</c> if obj and this instance are the same type and represent the same value; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is CScanDataStatus && Equals((CScanDataStatus) obj);
        }        
        
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type specified provided.
        /// </summary>
        /// <param name="status">The status to compare with the current instance.</param>
        /// <returns>
        /// <c>true</c> if status and this instance are the same type and represent the same value; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(CScanDataStatus status)
        {
            return status == this;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            return (int)_status;
        }

        #endregion

        /// <summary>
        /// Disable/Enable the specified flag.
        /// </summary>
        /// <param name="status">Status to enable/disable.</param>
        /// <param name="value">Set to <c>true</c> to enable, <c>false</c> to disable.</param>
        private void SetFlag(StatusInternal status, bool value)
        {
            // Clears or sets only the bits of the given flag and leaves the others unchanged.
            if (value == false) _status &= ~status;
            else _status |= status;
        }

        /// <summary>
        /// Gets the flag.
        /// </summary>
        /// <param name="status">The flag status.</param>
        private bool GetFlag(StatusInternal status)
        {
            // Requires every bit of the mask to be set. With the single-bit flags used here, that
            // is the same as testing one bit.
            return (_status & status) == status;
        }

        /// <summary>
        /// Set of flags.
        /// </summary>
        private StatusInternal _status;
    }
}
