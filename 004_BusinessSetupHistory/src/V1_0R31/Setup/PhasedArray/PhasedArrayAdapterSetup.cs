/*
 * Holds an adapter model name with its phased array and conventional connector lists, and gives
 * them value equality. Equals compares the model as a string and both lists through
 * Comparison.IsContentEqual. Equals(object) returns false for null or any object that is not a
 * PhasedArrayAdapterSetup before delegating.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;

namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;

        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A null Model on either side is equal only to another null Model.
            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            var objectToCompare = other as PhasedArrayAdapterSetup;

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

        /// <summary>
        /// Declared after the methods but initialized like the other list, so a new adapter starts
        /// with both connector lists empty.
        /// </summary>
        public List<Conventional.ConventionalConnectorSetup> ConventionalConnectorSetups = new List<Conventional.ConventionalConnectorSetup>();
    }
}
