/*
 * Holds the probe positionings of a setup; two setups are equal when their positioning lists hold
 * pairwise equal items regardless of list order.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        #region Members

        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        #endregion Members

        #region IEquatable
        public bool Equals(MechanicalSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Sorting by ConnectorIdentifier, then by IsReceiver, lines up the emitter and
            // receiver entries of each connector, with false sorting before true. OrderBy is
            // stable, so entries sharing both keys keep their list order and must match in it.
            var byPositioningsThis = this.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var byPositioningOther = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!byPositioningsThis.SequenceEqual(byPositioningOther))
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion IEquatable
    }
}
