using System;
using System.Diagnostics.CodeAnalysis;

namespace UltrasoundFoundation.Data
{
        /// <summary>
        /// Status and value pair stored by value in shared arrays. CScanDataDelegate reads and
        /// writes one element of such an array in place.
        /// </summary>
        [Obsolete("use class Minoza.DataComponent.CScanData")]
        public struct CScanData
        {
            public Status Status;
            public float Value;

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
                    // Marshal.SizeOf gives the marshalled (unmanaged) size, which can differ from
                    // the managed layout.
                    return System.Runtime.InteropServices.Marshal.SizeOf(new CScanData());
                }
            }
            #endregion

            ///////////////////////////////////////////////////////////////////////////////
            // Constructors
            ///////////////////////////////////////////////////////////////////////////////

            #region Contructors
            /// <summary>
            /// Copy constructor that does not copy memory but a class with a reference
            /// </summary>
            /// <param name="other">The item to copy</param>
            public CScanData(ICScanData other)
            {
                // Copies the current values; the new struct does not follow later changes to
                // other.
                Status = other.Status;
                Value = other.Value;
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

                // If parameter cannot be cast to CScanData return false.
                if (!(obj is CScanData))
                {
                    return false;
                }
                // Return true if the fields match:
                return Equals((CScanData)obj);
            }

            /// <summary>
            /// CScanData equality. Returns whether the two CScanData are equal.
            /// </summary>
            /// <param name="other">CScanData to compare to.</param>
            /// <returns>True if they are equal, False if they are not</returns>
            public bool Equals(CScanData other)
            {

                // The static object.Equals boxes each pair and uses the type's own Equals.
                // float.Equals treats NaN as equal to NaN, so two NaN values compare equal here.
                return (Equals(Status, other.Status) &&
                        Equals(Value, other.Value));
            }
            #endregion

            /// <summary>
            /// Reset the status.
            /// </summary>
            public void ResetStatus()
            {
                Status.Reset();
            }

         
    }
}
