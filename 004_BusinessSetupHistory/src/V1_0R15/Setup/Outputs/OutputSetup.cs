using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R15.Setup.Outputs
{
  /// <summary>
  /// Class that defines the output setup
  /// </summary>
  public class OutputSetup : IEquatable<OutputSetup>
  {
    #region Public Members

    /// <summary>
    /// context group output setup list
    /// </summary>
    public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new  List<ContextGroupOutputSetup>();

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 outputSetupInstances
    /// </summary>
    public bool Equals(OutputSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Groups must match in count and in order, each compared through its own Equals. A null list
      // on either side throws.
      if (!(ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups)))
        return false;

      return true;
    }

    /// <summary>
    /// Compares 2 outputSetupInstances
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type becomes null after the cast and yields false.
      return Equals(other as OutputSetup);
    }

    /// <summary>
    /// Returns hashcode from the current object
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
