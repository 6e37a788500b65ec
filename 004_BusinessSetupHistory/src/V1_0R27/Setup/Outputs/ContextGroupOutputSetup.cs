/*
 * Holds a group of output contexts with a group ID and a wedge delay in nanoseconds. New contexts
 * come from two virtual factories, one for defaults and one for copies, so a subclass can supply
 * its own context type, and each added context gets an ID one above that of the last list item.
 * Equality compares the context lists in order, then the ID and the delay within a 1e-14
 * tolerance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup.Outputs
{
    //---------------------------------------------------------------------------------------
    // ContextGroupOutputSetup
    /// <summary>
    /// Description of an explicit content of context group.
    /// </summary>
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        [Description("Identifier for the Group of Beam Contexts setup.")]
        public uint ID;

        [Description("Beam delay caused by the wedge geometry or wedge velocity, in nanosecond.")]
        public double WedgeDelay;

        //-----------------------------------------------------------------------------------
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        //-----------------------------------------------------------------------------------
        public uint AddDefaultContext()
        {
            var newBeamContextSetup = NewContextOutputSetup();
            // With an empty list, LastOrDefault gives null, the lifted ID + 1 stays null and ??
            // gives 0; if the last context has ID 4, the new one gets 5. The rule uses the last
            // item, not the highest ID.
            newBeamContextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newBeamContextSetup);
            return newBeamContextSetup.ID;
        }

        //-----------------------------------------------------------------------------------
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var newBeamContextSetup = CreateCopyContextOutputSetup(contextSetup);
            // The copy receives a fresh ID by the same rule rather than keeping the ID of its
            // source.
            newBeamContextSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newBeamContextSetup);
        }

        //-----------------------------------------------------------------------------------
        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        //-----------------------------------------------------------------------------------
        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        //-----------------------------------------------------------------------------------
        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The list check runs before the scalar checks, and the default comparer uses
            // ContextOutputSetup's typed Equals position by position.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;

            return ID == other.ID
                   && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupOutputSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
