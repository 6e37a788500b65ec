using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Configuration of multi element connector.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        /// <summary>
        /// Different connectors and/or legs used
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        /// <summary>
        /// Implementation of IEquatable
        /// </summary>
        /// <param name="other">Object to compare</param>
        public bool Equals(MultiElementConnectorSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: skips the list walk.
            if (this == other)
            {
                return true;
            }

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // The comparison is order-sensitive and uses ProbeAssemblySetup.Equals for each item.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        #region Obj Inherits

        /// <summary>
        /// Object equals implementation
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(object other)
        {
            // An unrelated type becomes null through the as-cast and compares unequal.
            return Equals(other as MultiElementConnectorSetup);
        }
#pragma warning disable RS1024
        /// <summary>
        /// Hash function
        /// </summary>
        public override int GetHashCode()
        {
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }
#pragma warning restore RS1024
        #endregion

        /// <summary>
        /// Deep copy of this class
        /// </summary>
        /// <returns>The clone of this object</returns>
        public MultiElementConnectorSetup Clone()
        {
            // Each probe assembly is cloned, so the copy shares no items. A null list stays null.
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }
}
