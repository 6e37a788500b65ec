/*
 * Holds the ordered list of phased array connectors for the technology setup. Two setups are equal
 * when both lists hold equal connectors in the same order, as judged by
 * PhasedArrayConnectorSetup.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    /// <summary>
    /// This class is used to store the Phased Array Technology Setup
    /// </summary>
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        #region Public Members

        /// <summary>
        /// List of phased array connectors
        /// </summary>
        public List<PhasedArrayConnectorSetup> Connectors;

        #endregion

        #region Constructor

        public PhasedArrayTechnologySetup()
        {
            // Creating the list here lets Equals call SequenceEqual without a null check. If
            // Connectors is later set to null on either side, SequenceEqual throws
            // ArgumentNullException.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        #endregion

        #region IEquatable Members

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            // Null or an object of another type gives false.
            var objectToCompare = other as PhasedArrayTechnologySetup;

            if (objectToCompare != null)
            {
                return Equals(objectToCompare);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
