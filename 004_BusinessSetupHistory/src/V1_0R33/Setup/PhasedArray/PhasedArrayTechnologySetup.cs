/*
 * Wraps a list of connectors and compares two setups by that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup> {
    public List<PhasedArrayConnectorSetup> Connectors;

    /// <summary>
    /// Connectors starts as an empty list, so Equals can call SequenceEqual without a null check
    /// unless the field is reassigned.
    /// </summary>
    public PhasedArrayTechnologySetup() {
      Connectors = new List<PhasedArrayConnectorSetup>();
    }

    public bool Equals(PhasedArrayTechnologySetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // Order matters, and each pair is compared with PhasedArrayConnectorSetup's typed Equals.
      return Connectors.SequenceEqual(other.Connectors);
    }

    public override bool Equals(object other) {
      var otherTechnologySetup = other as PhasedArrayTechnologySetup;
      return otherTechnologySetup != null && Equals(otherTechnologySetup);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
