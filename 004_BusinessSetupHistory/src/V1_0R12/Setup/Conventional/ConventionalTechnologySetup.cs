// GENERATED, DO NOT EDIT!

using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R12.Setup.Conventional
{
  /// <summary>
  /// Current setup for the technology.
  /// </summary>
  public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
  {
    public List<ConventionalConnectorSetup> Connectors;

    public ConventionalTechnologySetup()
    {
      Connectors = new List<ConventionalConnectorSetup>();
    }

    public bool Equals(ConventionalTechnologySetup other)
    {
      if (other == null)
      {
        return false;
      }

      // if they are the same reference
      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return Connectors.SequenceEqual(other.Connectors);
    }

    public override bool Equals(object other)
    {
      return Equals(other as ConventionalTechnologySetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
