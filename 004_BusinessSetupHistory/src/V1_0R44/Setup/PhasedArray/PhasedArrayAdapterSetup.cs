/*
 * Describes a phased-array adapter by its model and two connector lists, one of phased-array
 * connectors and one of conventional connectors, and compares two adapters by value. The typed
 * Equals rejects null, returns true at once for the same reference, and otherwise requires the
 * same Model and both lists equal item by item in order. Each list item is judged by its own
 * Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R44.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R44.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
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

            // Model may be null on either instance, and
            // it compares ordinally and case-sensitively. Both connector lists must be non-null
            // and match in order.
            return string.Equals(Model, other.Model)
                && PhasedArrayConnectorSetups.SequenceEqual(other.PhasedArrayConnectorSetups)
                && ConventionalConnectorSetups.SequenceEqual(other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // Non-adapter objects and null fail the pattern test and yield false.
            return other is PhasedArrayAdapterSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
