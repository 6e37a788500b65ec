/*
 * Keeps an ordered list of contexts with a group ID and wedge delay, and appends new or copied
 * contexts with the next free ID. Groups are compared by their contexts, ID and delay. Subclasses
 * can override the two protected factories to supply derived context types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Outputs;

[XmlImplementsMultiInheritance]
public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
{
    public List<ContextOutputSetup> ContextOutputSetups = new();
    public uint ID;

    public double WedgeDelay;

    public void AddDefaultContext()
    {
        var context = NewContextOutputSetup();
        // The ID is one above the last entry's ID, or 0 when the list is empty: the
        // null-conditional gives null, null + 1 stays null, and ?? yields 0. With a last ID of 4
        // the new context gets 5, so IDs stay distinct only while the last entry holds the
        // highest.
        context.ID = (ContextOutputSetups.LastOrDefault()?.ID) + 1 ?? 0;
        ContextOutputSetups.Add(context);
    }

    public void AddCopyOf(ContextOutputSetup contextSetup)
    {
        var context = CreateCopyContextOutputSetup(contextSetup);
        // This overwrites the 0 that the copy constructor leaves, so the copy never keeps its
        // source's ID.
        context.ID = (ContextOutputSetups.LastOrDefault()?.ID) + 1 ?? 0;
        ContextOutputSetups.Add(context);
    }

    protected virtual ContextOutputSetup NewContextOutputSetup()
    {
        return new ContextOutputSetup();
    }

    protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
    {
        return new ContextOutputSetup(other);
    }

    public bool Equals(ContextGroupOutputSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
        {
            return false;
        }

        return ID == other.ID
               && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
    }

    public override bool Equals(object other)
    {
        return Equals(other as ContextGroupOutputSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
