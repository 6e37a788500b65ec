/*
 * Holds one group's ordered list of context output setups, plus the group's ID and WedgeDelay. New
 * entries always take their ID from the current last entry. AssignFrom rebuilds this group from
 * another one by copying each entry through the overridable factories. Equals compares the lists
 * in order and then the two scalar fields.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup.Outputs {
  public class ContextGroupOutputSetup : System.IEquatable<ContextGroupOutputSetup> {
    public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
    public uint ID;
    public double WedgeDelay;

    /// <summary>
    /// The new ID is one more than the last entry's ID, not the largest one: with entries 0 and 4
    /// the new entry gets 5, and on an empty list it gets 0.
    /// </summary>
    public uint AddDefaultContext() {
      var newOutputSetup = this.NewContextOutputSetup();
      var lastOutputSetup = this.ContextOutputSetups.LastOrDefault();

      newOutputSetup.ID = lastOutputSetup == null ? 0 : lastOutputSetup.ID + 1;

      this.ContextOutputSetups.Add(newOutputSetup);

      return newOutputSetup.ID;
    }

    /// <summary>
    /// Whatever ID the copied entry had is overwritten, so copying an entry with ID 9 into a list
    /// ending at ID 2 gives ID 3.
    /// </summary>
    public void AddCopyOf(ContextOutputSetup contextSetup) {
      var newOutputSetup = this.CreateCopyContextOutputSetup(contextSetup);
      var lastOutputSetup = this.ContextOutputSetups.LastOrDefault();

      newOutputSetup.ID = lastOutputSetup == null ? 0 : lastOutputSetup.ID + 1;

      this.ContextOutputSetups.Add(newOutputSetup);
    }

    /// <summary>
    /// The list is cleared and refilled through AddCopyOf, so entries are renumbered from zero: a
    /// source with IDs 3 and 7 yields 0 and 1 here.
    /// </summary>
    public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup) {     
      this.ID = groupOutputSetup.ID;
      this.WedgeDelay = groupOutputSetup.WedgeDelay;

      this.ContextOutputSetups.Clear();

      foreach (var contextOutputSetup in groupOutputSetup.ContextOutputSetups) {
        this.AddCopyOf(contextOutputSetup);
      }
    }

    /// <summary>
    /// Overriding these two factories makes AddDefaultContext, AddCopyOf and AssignFrom produce a
    /// derived entry type.
    /// </summary>
    protected virtual ContextOutputSetup NewContextOutputSetup()
    {
      return new ContextOutputSetup();
    }
    protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
    {
      return new ContextOutputSetup(other);
    }

    #region IEquatable

    public bool Equals(ContextGroupOutputSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this,other)) {
        return true;
      }

      // Entries are matched in order, so the same entries in a different order make the groups
      // unequal.
      if (!this.ContextOutputSetups.SequenceEqual(other.ContextOutputSetups)) {
        return false;
      }

      return 
        this.ID == other.ID && 
        Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay, 1e-14);
    }

    public override bool Equals(object other) {
      return this.Equals(other as ContextGroupOutputSetup);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
    #endregion
  }
}
