/*
 * Root of the output setup tree: a list of context groups, each holding contexts, which in turn
 * hold gates and element lists. Equality here starts a comparison that descends through every
 * level by way of each type's own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R17.Setup.Outputs;
using System.Runtime.InteropServices;
using BusinessSetupHistory.V1_0R17.Setup;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R18.Setup.Outputs
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
	public class OutputSetup: IEquatable<OutputSetup>
	{
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        public bool Equals(OutputSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Groups compare pairwise in list order, so equal groups in a different order make the
            // setups unequal. A null list throws.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as OutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
