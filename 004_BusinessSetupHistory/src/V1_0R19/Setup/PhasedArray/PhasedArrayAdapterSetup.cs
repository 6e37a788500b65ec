/*
 * Describes an adapter by its Model string and by the phased array and conventional connector
 * lists it carries, with value equality over those three members.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R19.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();
        public string Model;

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            // A null other returns false, and the same instance returns true before any member is
            // compared.
            if( other == null ) return false;
            if( ReferenceEquals(this, other) ) return true;
            // Model may be null on either side, so it is compared through object.Equals.
            // Connector lists are compared through Comparison.IsContentEqual.
            return object.Equals(this.Model, other.Model)
                && Comparison.IsContentEqual(this.PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups)
                && Comparison.IsContentEqual(this.ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // A null or differently typed argument fails the as cast and returns false before the
            // typed Equals runs; an instance of a derived type passes the cast.
            var element = other as PhasedArrayAdapterSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
