using System;
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R14.Setup.Outputs
{
  /// <summary>
  /// Class that defines the context group output
  /// </summary>
  public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
  {
    #region Public Members

    /// <summary>
    /// Id of the context group
    /// </summary>
    public uint ID;

    /// <summary>
    /// Wedge delay
    /// </summary>
    public double WedgeDelay;

    /// <summary>
    /// Context output list
    /// </summary>
    public List<ContextOutputSetup> ContextOutputSetups = new  List<ContextOutputSetup>();

    #endregion

    #region Public Accessors

    /// <summary>
    /// Adds a context with default settings to the context output list
    /// </summary>
    public void AddDefaultContext()
    {
      var newSetup = NewContextOutputSetup();
	  var last = ContextOutputSetups.LastOrDefault();
      // The new ID is one more than the last entry's ID, not the largest ID in the list. An empty
      // list gives 0. With IDs 0, 1, 4 the new context gets 5.
      newSetup.ID = (last == null) ? 0 : last.ID + 1;
      ContextOutputSetups.Add(newSetup);
    }

    /// <summary>
    /// Adds a copy of another context output to the current context output list
    /// </summary>
    public void AddCopyOf(ContextOutputSetup contextSetup)
    {
      // The copy constructor does not carry the ID, so it is assigned here in the same way as for
      // a default context.
      var copySetup = CreateCopyContextOutputSetup(contextSetup);
	  var last = ContextOutputSetups.LastOrDefault();
	  copySetup.ID = (last == null) ? 0 : last.ID + 1;
      ContextOutputSetups.Add(copySetup);
    }

    #endregion

    #region Protected Accessors

    /// <summary>
    /// Function to create a new context output setup
    /// </summary>
    protected virtual ContextOutputSetup NewContextOutputSetup()
    {
      // Overridable so that derived groups can supply their own context type to AddDefaultContext
      // and AddCopyOf.
      return new ContextOutputSetup();
    }

    /// <summary>
    /// Function to create a new context output setup as copy of another one
    /// </summary>
    protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
    {
      return new ContextOutputSetup(other);
    }

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 context group output setups
    /// </summary>
    public bool Equals(ContextGroupOutputSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Context order matters. A reordered but otherwise identical list compares unequal.
      if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
        return false;

      if (ID != other.ID)
        return false;

      return Math.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay);
    }

    /// <summary>
    /// Compares 2 context group output setups
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type becomes null after the cast and yields false.
      return Equals(other as ContextGroupOutputSetup);
    }

    /// <summary>
    /// Gets the hashcode from the object
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
