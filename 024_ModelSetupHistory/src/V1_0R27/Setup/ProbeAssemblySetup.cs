/*
 * Describes one probe assembly by four value fields, which are compared field by field and copied
 * field by field.
 */
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class ProbeAssemblySetup 
    {
        //Aggregated properties
        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        /// <summary>
        /// All four fields must match. The type does not implement IEquatable, so SequenceEqual in
        /// the connector setups reaches this overload through the Equals(object) override.
        /// </summary>
        public bool Equals(ProbeAssemblySetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return this.ConnectorIdentifier == other.ConnectorIdentifier &&
                this.ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
                this.ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
                this.LegCount == other.LegCount;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        //There was inconsistent use of cloning data for group create / modified by groupID a unique clone of data was being required in each view subscription
        public ProbeAssemblySetup Clone()
        {
            // Every field is an int or a bool, so this field-by-field copy is independent of the
            // original.
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }
    }
};
