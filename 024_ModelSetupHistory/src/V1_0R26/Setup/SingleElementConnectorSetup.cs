/*
 * Wraps an optional list of probe assembly setups. Lists are compared in order by each element's
 * value equality and deep-copied element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R26.Setup
{
  /// <summary>
  /// ProbeAssembliesSetup has no initialiser and starts null; Clone keeps it null.
  /// </summary>
  public class SingleElementConnectorSetup
  {
    public List<ProbeAssemblySetup> ProbeAssembliesSetup;

    public bool Equals(SingleElementConnectorSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Two null lists compare equal. A null list never equals a non-null one, not even an empty
      // one.
      if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
      {
          return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
      }

      return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
    }

    public override bool Equals(object other) { return Equals(other as SingleElementConnectorSetup); }
    /// <summary>
    /// Uses only the count, so a null list and an empty list both hash to 0. Equal instances always
    /// share a hash, because sequence-equal lists have the same count.
    /// </summary>
    public override int GetHashCode() { return ProbeAssembliesSetup?.Count ?? 0; }

    public SingleElementConnectorSetup Clone() =>
      new SingleElementConnectorSetup { ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList() };
  }
}
