/*
 * Groups the full matrix capture settings with the total focusing method context groups. The
 * constructor starts both lists empty, and Equals compares them element by element, in order,
 * through each element type's own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R36.Setup.TotalFocusingMethod
{
  public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
  {
    public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
    public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

    public FullMatrixCaptureTechnologySetup()
    {
      SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
      ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
    }

    public bool Equals(FullMatrixCaptureTechnologySetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // SequenceEqual throws ArgumentNullException when either list is null, so both instances
      // need non-null lists here.
      return SettingsSetups.SequenceEqual(other.SettingsSetups) && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      return obj.GetType() == GetType() && Equals((FullMatrixCaptureTechnologySetup)obj);
    }

    public override int GetHashCode()
    {
      // Only the list counts are hashed, and equal instances share them. For example, 2 settings
      // and 1 group give 794 ^ 1 = 795.
      unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
    }
  }
}
