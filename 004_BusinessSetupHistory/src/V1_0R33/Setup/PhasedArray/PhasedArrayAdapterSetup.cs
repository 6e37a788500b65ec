/*
 * Describes an adapter by its Model and its two connector lists, and defines value equality over
 * those three members.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R33.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup> {
    public string Model;
    public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
    public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

    public bool Equals(PhasedArrayAdapterSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // Model may be null on either side; two null Models count as equal. Connector lists are
      // compared through Comparison.IsContentEqual.
      return string.Equals(this.Model, other.Model) &&
             Comparison.IsContentEqual(this.PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
             Comparison.IsContentEqual(this.ConventionalConnectorSetups, other.ConventionalConnectorSetups);
    }

    /// <summary>
    /// The as cast makes null and unrelated types give false, while an instance of a derived type
    /// is passed on to the typed Equals.
    /// </summary>
    public override bool Equals(object other) {
      var otherAdapterSetup = other as PhasedArrayAdapterSetup;
      return otherAdapterSetup != null && this.Equals(otherAdapterSetup);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
