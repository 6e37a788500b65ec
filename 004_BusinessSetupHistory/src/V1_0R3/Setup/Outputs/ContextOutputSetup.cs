/*
 * Holds one output context: A-scan start and range, beam delay, an ordered gate list, and emitter
 * and receiver element lists. Gates are added fresh or as copies, each taking the ID after the
 * last gate. The copy constructor rebuilds gates and elements as new objects. Contexts are equal
 * only when all three lists match in order and the ID and the scalar values match.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;
using System.Collections.Generic;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        #region Methods


        /// <summary>
        /// A new context starts at A-scan 0 with range 3200 and no beam delay; ID is 0 and the
        /// lists start empty from their initializers.
        /// </summary>
        public ContextOutputSetup()
        {
            AScanStart = 0.0;
            AScanRange = 3200.0;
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
            // GateOutputSetups already exists here because field initializers run before the
            // constructor body. The virtual factory is called during construction, so an override
            // runs before a derived constructor's own body.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // The gate copy constructor leaves ID at 0, so the source gate's ID is restored
                // here to keep the gate numbering identical.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt from its Delay, Index and State, so editing the copy's
            // elements leaves the source's untouched; Select throws if a source list is null.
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
            GateOutputSetup gateOutputSetup = NewGateOutputSetup();
            // The new gate takes the last gate's ID plus one: with gates 0 and 3 it gets 3+1=4,
            // and an empty list gives 0.
            gateOutputSetup.ID = GateOutputSetups.LastOrDefault() == null ? 0 : GateOutputSetups.LastOrDefault().ID + 1;
            GateOutputSetups.Add(gateOutputSetup);

        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup gateOutputSetup = CreateCopyGateOutputSetup(gateSetup);
            // The copied gate takes the next ID rather than the source's, unlike the gate copies
            // made by the copy constructor.
            gateOutputSetup.ID = GateOutputSetups.LastOrDefault() == null ? 0 : GateOutputSetups.LastOrDefault().ID + 1;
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

            // Each list is checked in order with its element type's own Equals, so contexts whose
            // gates differ only in order or ID are unequal.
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

            return ID == other.ID && Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart)
                && Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange) && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ContextOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public uint ID;
        public double AScanStart;
        public double AScanRange;
        public double BeamDelay;
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        #endregion
    }
}
