/*
 * Models one output context: requested and programmed A-scan windows, a beam delay, an ordered
 * list of gates, and emitter and receiver element delays. New gates get the next ID through
 * AddDefaultGate or AddCopyOf. Equals compares the three lists in order before the scalars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Outputs;

[XmlImplementsMultiInheritance]
public class ContextOutputSetup : IEquatable<ContextOutputSetup>
{
    public uint ID;

    public double RequestedAScanStart;

    public double RequestedAScanRange;

    public double ProgrammedAScanStart;

    public double ProgrammedAScanRange;

    public double BeamDelay;

    /// <summary>
    /// Field initializers run before either constructor body, so the copy constructor can add to
    /// this list directly.
    /// </summary>
    public List<GateOutputSetup> GateOutputSetups = new();

    public List<ElementOutputSetup> EmitterElementOutputSetups = new();

    public List<ElementOutputSetup> ReceiverElementOutputSetups = new();

    public ContextOutputSetup()
    {
        RequestedAScanStart = 0.0;
        // A new context starts with a range of 3200 at start 0, and the programmed window copies
        // the requested one.
        RequestedAScanRange = 3200.0;
        BeamDelay = 0.0;
        ProgrammedAScanStart = 0.0;
        ProgrammedAScanRange = RequestedAScanRange;
    }

    /// <summary>
    /// Copies the scalar values, the gates with their IDs and the element lists. ID stays 0
    /// until the group's AddCopyOf assigns one.
    /// </summary>
    public ContextOutputSetup(ContextOutputSetup other)
    {
        RequestedAScanStart = other.RequestedAScanStart;
        RequestedAScanRange = other.RequestedAScanRange;
        ProgrammedAScanStart = other.ProgrammedAScanStart;
        ProgrammedAScanRange = other.ProgrammedAScanRange;
        BeamDelay = other.BeamDelay;
        foreach (GateOutputSetup gate in other.GateOutputSetups)
        {
            // This virtual call runs during construction, so a subclass override executes before
            // that subclass's constructor body and must not rely on fields it sets.
            GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
            // GateOutputSetup's copy constructor leaves ID at 0, so the source ID is restored here
            // to keep the copied gates equal to the originals.
            gateCopy.ID = gate.ID;
            GateOutputSetups.Add(gateCopy);
        }
        EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
    }

    protected virtual GateOutputSetup NewGateOutputSetup()
    {
        return new GateOutputSetup();
    }

    protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
    {
        return new GateOutputSetup(source);
    }

    public void AddDefaultGate()
    {
        var gate = NewGateOutputSetup();
        // Same rule as the group: one above the last gate's ID, or 0 for an empty list, so gates
        // with IDs 0 and 1 lead to 2.
        gate.ID = (GateOutputSetups.LastOrDefault()?.ID) + 1 ?? 0;
        GateOutputSetups.Add(gate);
    }

    public void AddCopyOf(GateOutputSetup gateSetup)
    {
        var gate = CreateCopyGateOutputSetup(gateSetup);
        gate.ID = (GateOutputSetups.LastOrDefault()?.ID) + 1 ?? 0;
        GateOutputSetups.Add(gate);
    }

    public bool Equals(ContextOutputSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
        {
            return false;
        }

        if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
        {
            return false;
        }

        if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
        {
            return false;
        }

        // Because ID is compared, a fresh copy still at ID 0 differs from a source with any other
        // ID, even when every list and double matches.
        return ID == other.ID
               && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14)
               && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14)
               && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)
               && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
               && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
    }

    public override bool Equals(object other)
    {
        return Equals(other as ContextOutputSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
