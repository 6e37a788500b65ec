/*
 * Stores the cursor moving mode and two visibility flags, with value equality, a hash and a copy.
 * The hash is a rolling 17/23 combination inside an unchecked block.
 */
using System;
using ModelSetupHistory.V1_0R18.Setup.Enums;

namespace ModelSetupHistory.V1_0R18.Setup
{
  public class CursorsSetup : IEquatable<CursorsSetup>
  {
    public CursorMovingMode MovingMode;

    public bool ShowCursor;

    public bool ShowCursorValues;

    public bool Equals(CursorsSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return MovingMode == other.MovingMode &&
             ShowCursor == other.ShowCursor &&
             ShowCursorValues == other.ShowCursorValues;
    }

    public override bool Equals(object other)
    {
      // The as-cast turns null or a non-CursorsSetup argument into null, which the typed Equals
      // answers with false.
      return Equals(other as CursorsSetup);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hash = 17;
            // The running value is 17 * 23 plus the MovingMode hash, then multiplied by 23 again
            // for each later field. Overflow wraps because of unchecked.
            hash = hash * 23 + MovingMode.GetHashCode();
            hash = hash * 23 + ShowCursor.GetHashCode();
            hash = hash * 23 + ShowCursorValues.GetHashCode();
            return hash;
        }
    }

    #region Clone
    public CursorsSetup Clone()
    {
      return new CursorsSetup
      {
        MovingMode = MovingMode,
        ShowCursor = ShowCursor,
        ShowCursorValues = ShowCursorValues
      };
    }
    #endregion
  }
}
