using System;

namespace ModelSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Probe assembly setup.
    /// </summary>
    public class ProbeAssemblySetup
    {
        /// <summary>
        /// id of the connector
        /// </summary>
        public int ConnectorIdentifier;
        /// <summary>
        /// True if probe assembly has a second element (receiver)
        /// </summary>
        public bool ProbeAssemblyHasReceiver;
        /// <summary>
        /// true if the probe assembly is centered
        /// </summary>
        public bool ProbeAssemblyIsCentered;
        /// <summary>
        /// the number of legs
        /// </summary>
        public int LegCount;

        /// <summary>
        /// Implementation of IEquatable
        /// </summary>
        /// <param name="other">Object to compare</param>
        public bool Equals(ProbeAssemblySetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: equal without field checks.
            if (this == other)
            {
                return true;
            }

            // All four fields are ints or bools, so exact comparison is enough and the order of
            // the checks does not matter.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
                   ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
                   LegCount == other.LegCount;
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
            return Equals(other as ProbeAssemblySetup);
        }
#pragma warning disable RS1024
        /// <summary>
        /// Hash function
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
#pragma warning restore RS1024
        #endregion
        

        /// <summary>
        /// Deep copy of this class
        /// </summary>
        /// <returns>The clone of this object</returns>
        public ProbeAssemblySetup Clone()
        {
            // All fields are value types, so the copy is fully independent.
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }
    }
}
