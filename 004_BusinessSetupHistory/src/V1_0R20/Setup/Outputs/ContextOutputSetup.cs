/*
 * Holds one context's output settings: requested and programmed A-scan start and range, a beam
 * delay, an ordered list of gates, and separate emitter and receiver element lists. Gates are
 * appended through AddDefaultGate or AddCopyOf, and the protected virtual factories let a derived
 * context supply its own gate type, including inside the copy constructor. Equality walks the
 * three lists in order, then the ID and the five doubles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public uint ID;
        public double RequestedAScanStart;
        public double RequestedAScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;
        public double BeamDelay;
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// A default context requests a range of 3200 starting at 0, the programmed values mirror
        /// the requested ones, and all three lists start empty.
        /// </summary>
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;
            ProgrammedAScanStart = 0;
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// Copies the scalar values, the gates with their IDs and the element lists. ID stays 0
        /// until the group's AddCopyOf assigns one.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            // other must not be null, since its fields are read directly.
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                // This virtual call is made from a constructor, so a derived override runs before
                // the derived class's own constructor body. The gate copy constructor leaves ID at
                // 0, which is why the next line restores the source ID.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element becomes a new ElementOutputSetup with Delay, Index and State copied, so
            // editing the copy's elements never touches the source's.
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
            var gateOutputSetup = NewGateOutputSetup();

            // Same ID rule as the group's contexts: 0 for an empty list, otherwise the last gate's
            // ID plus one, so gates 0 and 4 make the new gate 5.
            gateOutputSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            GateOutputSetups.Add(gateOutputSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var gateOutputSetup = CreateCopyGateOutputSetup(gateSetup);

            gateOutputSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            
            GateOutputSetups.Add(gateOutputSetup);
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

            // The lists must match in length, order and per-element Equals, so a gate list [A, B]
            // does not equal [B, A].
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

            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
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
}
