using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
{
  /// <summary>
  /// Class that defines the PhasedArray technology setup
  /// </summary>
  public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
  {
    #region Public Members

    /// <summary>
    /// Connectors using PhasedArray probes
    /// </summary>
    public List<PhasedArrayConnectorSetup> Connectors;

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public PhasedArrayTechnologySetup()
    {
      // Starts with an empty list so that SequenceEqual in Equals has a list to work on. Assigning
      // null later makes comparison throw.
      Connectors = new List<PhasedArrayConnectorSetup>();
    }
    #endregion


    #region IEquitable implementation

    /// <summary>
    /// Class comparison
    /// </summary>
    public bool Equals(PhasedArrayTechnologySetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Connectors must match in count and in order. Each pair is compared through its own Equals.
      return Connectors.SequenceEqual(other.Connectors);
    }

    /// <summary>
    /// Object comparision
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type fails the cast and gives false.
      var otherAsThisType = other as PhasedArrayTechnologySetup;
      return otherAsThisType != null && Equals(otherAsThisType);
    }

    #endregion

    #region object overrides

    /// <summary>
    /// GetHashCode implementation from IEquatable
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
