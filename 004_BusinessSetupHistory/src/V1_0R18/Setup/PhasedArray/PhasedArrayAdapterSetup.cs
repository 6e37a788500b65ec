/*
 * Describes an adapter by its model and two connector lists, one for phased array connectors and
 * one for conventional ones, and compares adapters by those three members.
 */
using System;
using System.Collections.Generic;
using SetupHistoryConverter;
using BusinessSetupHistory.V1_0R18.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R18.Setup.PhasedArray
{
	public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
	{       
		public string Model;
        /// <summary>
        /// Both lists start empty rather than null when the object is built.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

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
            // Model is compared through string.Equals, so a null Model on either side is allowed.
            // Both connector lists are compared through IsContentEqual.
            return (string.Equals(Model, other.Model) &&
                    BaseUtil.Net.Collections.Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                    BaseUtil.Net.Collections.Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups));
        }

        /// <summary>
        /// A null or foreign-typed argument fails the null test and returns false without reaching
        /// the typed Equals.
        /// </summary>
        public override bool Equals(object other)
        {
            var otherSetup = other as PhasedArrayAdapterSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
