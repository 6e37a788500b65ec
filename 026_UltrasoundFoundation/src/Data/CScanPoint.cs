using System;
using System.Diagnostics.CodeAnalysis;

namespace UltrasoundFoundation.Data
{
    /// <summary>
    /// Value type stored in shared arrays. Changes to a copy never reach the array, so writes must
    /// go through the array element, as CScanPointDelegate does.
    /// </summary>
    [Serializable]
    [Obsolete("use class Minoza.DataComponent.CScanPoint")]
    public struct CScanPoint<TAmplitude, TPosition>
        where TAmplitude : struct
        where TPosition : struct
    {
        public Status Status;

        ///////////////////////////////////////////////////////////////////////////////
        // Static access
        ///////////////////////////////////////////////////////////////////////////////
        #region Static Access Methods
        /// <summary>
        /// An easy way to get this struct size without allocating it in memory
        /// </summary>
        public static int SizeOf
        {
            get
            {
                return System.Runtime.InteropServices.Marshal.SizeOf(new CScanPoint<TAmplitude, TPosition>());
            }
        }
        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        // Properties
        ///////////////////////////////////////////////////////////////////////////////        
        #region Properties

        public bool IsDetected 
        { 
            get 
            {
                return Status.IsDetected;
            }
            set
            {
                Status.IsDetected = value;
            }
        }

        public bool IsSaturated 
        {
            get
            {
                return Status.IsSaturated;
            }
            set
            {
                Status.IsSaturated = value;
            }
        }

        public bool IsSynchronized 
        {
            get
            {
                return Status.IsSynchronized;
            }
            set
            {
                Status.IsSynchronized = value;
            }
        }

        public bool IsOutOfRange
        {
            get
            {
                return Status.IsOutOfRange;
            }
            set
            {
                Status.IsOutOfRange = value;
            }
        }

        public bool IsAmplitudeValid
        {
            get
            {
                return Status.IsAmplitudeValid;
            }
        }

        public bool IsPositionValid
        {
            get
            {
                return Status.IsPositionValid;
            }
        }

        /// <summary>
        /// Auto-properties act in place when called on an array element, but on a copy when called
        /// on a value returned by a property.
        /// </summary>
        public TAmplitude Amplitude { get; set; }

        public TPosition Position { get; set; }

        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        // Constructors
        ///////////////////////////////////////////////////////////////////////////////
        #region Contructors
        /// <summary>
        /// Copy constructor that does not copy memory but a class with a reference
        /// </summary>
        /// <param name="other">The item to copy</param>
        public CScanPoint(ICScanPoint<TAmplitude, TPosition> other)
        {
            // Copies the current values; the new point does not follow later changes to other.
            Amplitude = other.Amplitude;
            Position = other.Position;
            Status = other.Status;
        }
        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        // Equals
        ///////////////////////////////////////////////////////////////////////////////        
        #region Equality
        /// <summary>
        /// Ovveride GetHashcode to fix compiler warning;
        /// </summary>
        /// <returns>The hash code for this struct</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Override object equals
        /// </summary>
        /// <param name="obj">Object to compare to</param>
        /// <returns>Equality result</returns>
        public override bool Equals(System.Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to CScanPoint return false.
            if (!(obj is CScanPoint<TAmplitude, TPosition>))
            {
                // A boxed point with other type arguments fails this test and compares unequal.
                return false;
            }
            // Return true if the fields match:
            return Equals((CScanPoint<TAmplitude, TPosition>)obj);
        }

        /// <summary>
        /// CScanPoint equality. Returns whether the two CScanPoint are equal.
        /// </summary>
        /// <param name="other">CScanPoint to compare to.</param>
        /// <returns>True if they are equal, False if they are not</returns>
        public bool Equals(CScanPoint<TAmplitude, TPosition> other)
        {
            // Each pair is boxed and compared with its own Equals. If TAmplitude or TPosition is
            // float, NaN compares equal to NaN.
            return Equals(Status, other.Status)
                   && Equals(Amplitude, other.Amplitude)
                   && Equals(Position, other.Position);
        }

        /// <summary>
        /// Method copying the data of another ICScanPoint.
        /// </summary>
        /// <param name="other"></param>
        public void CopyFrom(ICScanPoint<TAmplitude, TPosition> other)
        {
            // Overwrites all three members. Call it on an array element or a variable, not on a
            // copy, or the change is lost.
            Amplitude = other.Amplitude;
            Position = other.Position;
            Status = other.Status;
        }

        #endregion

        /// <summary>
        /// Reset the status.
        /// </summary>
        public void ResetStatus()
        {
            // Only Status is reset; Amplitude and Position keep their values.
            Status.Reset();
        }


    }
}
