/*
 * Holds an adapter model name with two lists of connector setups, one phased array and one
 * conventional, and compares instances by value. The typed Equals checks null and identity first,
 * then compares the model and both lists through Comparison.IsContentEqual. The object overload
 * forwards only instances of this type or a subtype.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R36.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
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

      // Either Model may be null. The string comparison is ordinal and case-sensitive.
      return string.Equals(Model, other.Model)
             && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups)
             && Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
    }

    public override bool Equals(object other)
    {
      var o = other as PhasedArrayAdapterSetup;
      // The as cast yields null for any other type, so such arguments compare unequal.
      return o != null && Equals(o);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
