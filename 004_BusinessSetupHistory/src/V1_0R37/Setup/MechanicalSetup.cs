/*
 * Holds the probe positioning entries of a setup and compares two sets of entries without regard
 * to their stored order. Equals sorts each list by connector and then by the receiver flag before
 * comparing element by element.
 */
using System.Collections.Generic;
using System.Linq;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class MechanicalSetup: 
    System.IEquatable<MechanicalSetup>
  {
    public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
    #region IEquatable Members
    public bool Equals(MechanicalSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // OrderBy puts false before true for IsReceiver, so connector 1's emitter sorts ahead of its
      // receiver. Because the sort is stable, entries sharing both keys must be in the same
      // relative order on both sides.
      var thisProbePositioningSetups =
              ProbePositioningSetups
              .OrderBy(p => p.ConnectorIdentifier)
              .ThenBy(p => p.IsReceiver);
      var otherProbePositioningSetups =
              other.ProbePositioningSetups
              .OrderBy(p => p.ConnectorIdentifier)
              .ThenBy(p => p.IsReceiver);
      if (!thisProbePositioningSetups.SequenceEqual(otherProbePositioningSetups))
      {
        return false;
      }

      return true;
    }
    public override bool Equals(object other)
    {
      return Equals(other as MechanicalSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion
  }
}
