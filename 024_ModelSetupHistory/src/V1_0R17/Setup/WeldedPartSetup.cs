/*
 * Wraps the weld setup of one welded part, passing equality, hashing and cloning on to it.
 */
using System;

namespace ModelSetupHistory.V1_0R17.Setup
{
  public class WeldedPartSetup : IEquatable<WeldedPartSetup>
  {
    #region Constructors
    #endregion

    #region Members
    public WeldSetup Weld = new WeldSetup();
    #endregion

    #region IEquatable
    public bool Equals(WeldedPartSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Static object.Equals counts two null welds as equal and one null weld as unequal before
      // calling WeldSetup.Equals.
      return Equals(Weld, other.Weld);
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((WeldedPartSetup)obj);
    }

    public override int GetHashCode()
    {
      // A null weld hashes to 0, which keeps the hash consistent with Equals treating two null
      // welds as equal.
      if (Weld == null)
      {
        return 0;
      }

      return Weld.GetHashCode();
    }
    #endregion

    #region Clone
    public WeldedPartSetup Clone()
    {
      // Weld.Clone is called without a null check, so Clone expects Weld to be set.
      return new WeldedPartSetup
      {
        Weld = Weld.Clone()
      };
    }
    #endregion
  }
}
