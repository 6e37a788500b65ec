using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R15.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : System.IEquatable<PhasedArrayTransducerSetup>
    {
        #region Fields

        public string Model;
        public string Serie;
        public string SerialNumber;
        /// <summary>
        /// Compared with DateTime.Equals, which matches on ticks alone and ignores Kind.
        /// </summary>
        public DateTime ProgrammationDate;
        public double Frequency;
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayTransducer is equal to another PhasedArrayTransducer.
        /// </summary>
        /// <param name="other">
        ///     The other PhasedArrayTransducer.
        /// </param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing use static comparisons that accept null. Elements compare in
            // order.
            return string.Equals(Model, other.Model)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && ProgrammationDate.Equals(other.ProgrammationDate)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                   && Equals(PrimaryAxis, other.PrimaryAxis)
                   && Equals(SecondaryAxis, other.SecondaryAxis)
                   && (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
                   && Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
                   && string.Equals(Housing, other.Housing);
        }

        /// <summary>
        ///     Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>True</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise,
        ///     <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is PhasedArrayTransducerSetup transducer && Equals(transducer);
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
