/*
 * Describes one output context: the A-scan start and range, a beam delay, and three lists of
 * gates, emitter elements and receiver elements. The default constructor fills in starting values.
 * The copy constructor builds fresh gate and element objects so the copy shares none of its list
 * items with its source. New gates get IDs that follow the last gate in the list, through
 * overridable factories. Equals compares the three lists in order, then the ID and the doubles
 * within 1E-14.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R1.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public uint ID;
        public double AScanStart;
        public double AScanRange;
        public double BeamDelay;
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// The defaults are a start of 0, a range of 3200 and no beam delay. The lists start empty
        /// from their field initializers.
        /// </summary>
        public ContextOutputSetup()
        {
            AScanStart = 0;
            AScanRange = 3200;
            BeamDelay = 0.0;
        }

        /// <summary>
        /// Copies the scalar values, the gates with their IDs and the element lists. ID stays 0
        /// until the group's AddCopyOf assigns one.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            AScanStart = other.AScanStart;
            AScanRange = other.AScanRange;
            BeamDelay = other.BeamDelay;
            // Each gate is rebuilt through the virtual factory and then given its source's ID,
            // because the gate copy constructor does not copy ID. Gate IDs therefore match the
            // source one for one.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt as a new ElementOutputSetup with the same Delay, Index and
            // State, so later edits to the copy's elements do not reach the source.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        /// <summary>
        /// This method and the copy factory below are the creation points for gates. A derived
        /// context can override them to add its own gate subtype through AddDefaultGate, AddCopyOf
        /// and the copy constructor.
        /// </summary>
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
            GateOutputSetup gateOutputSetup = NewGateOutputSetup();
            // Same ID rule as for contexts: the last gate's ID plus 1, or 0 for an empty list.
            // Gates with IDs 0 and 1 give the new gate 2.
            gateOutputSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            GateOutputSetups.Add(gateOutputSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup gateOutputSetup = CreateCopyGateOutputSetup(gateSetup);
            // The copied gate's own ID is replaced, so adding a copy of gate 1 to a list ending at
            // gate 2 yields gate 3.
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

            // The gate list is checked first, then the emitter and receiver element lists. Each
            // must match in count and order through the item type's Equals.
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

            // The context ID must match exactly, so two copies made by the copy constructor differ
            // only if their IDs have not been set to the same value.
            return ID == other.ID &&
                Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, 1E-14) &&
                Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, 1E-14) &&
                Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1E-14);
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
