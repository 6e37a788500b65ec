using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R13.Setup.Conventional
{
  /// <summary>
  /// Class that defines the Conventional technology setup
  /// </summary>
  public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
  {
    #region Public Members

    /// <summary>
    /// Connectors using conventional probes
    /// </summary>
    public List<ConventionalConnectorSetup> Connectors;

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public ConventionalTechnologySetup()
    {
      // Starts empty so that SequenceEqual in Equals has a list to work on, unless null is
      // assigned later.
      Connectors = new List<ConventionalConnectorSetup>();
    }

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Class comparison
    /// </summary>
    public bool Equals(ConventionalTechnologySetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Connectors must match in count and in order. Each pair is compared through its own Equals.
      return Connectors.SequenceEqual(other.Connectors);
    }

    /// <summary>
    /// Object comparison
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type fails the cast and gives false.
      var otherAsThisType = other as ConventionalTechnologySetup;
      return otherAsThisType != null && Equals(otherAsThisType);
    }

    #endregion

    #region object overrides

    /// <summary>
    /// GetHashCode implmentation
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
    
  }
}
