/*
 * Describes one context output: its gates, the emitter and receiver element delays, an ID, the
 * A-scan window and a beam delay. A context can be built with defaults or copied from another,
 * adds gates with sequential IDs, and compares by its lists in order and then by its scalars. Gate
 * creation goes through virtual factories, so a derived context can supply its own gate type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory;

namespace BusinessSetupHistory.V1_0R5.Setup.Outputs
{
    /// <summary>
    /// Setup description for a context output
    /// </summary>
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        /// <summary>
        /// Gates setup
        /// </summary>
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        /// <summary>
        /// Element delays setup of the emitter
        /// </summary>
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// Element delays of the receiver
        /// </summary>
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// Identifier number
        /// </summary>
        public uint ID;

        /// <summary>
        /// AScan start position
        /// </summary>
        public double AScanStart;

        /// <summary>
        /// AScan range
        /// </summary>
        public double AScanRange;

        public double BeamDelay;

        public ContextOutputSetup()
        {
            // The field initializers have already created the three empty lists before this body
            // runs, so only the scalar defaults are set here.
            AScanStart = 0.0;
            AScanRange = 3200.0;
            BeamDelay = 0.0000;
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
            // The list initializer ran before this body, so copies are appended to an empty list.
            // CreateCopyGateOutputSetup is virtual, and called from this constructor it runs a
            // derived override before the derived constructor's own body.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID at 0, so the source gate's ID is
                // restored here. Without this step, every copied gate would have ID 0 and compare
                // unequal to its source.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt as a new object, replacing the initializer's empty list, so
            // later edits to the copy's elements leave the source untouched.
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
            GateOutputSetup gateSetup = NewGateOutputSetup();
            // The next gate ID is the last gate's ID plus one, or 0 for an empty list; for
            // example, gates 0 and 3 give 4.
            gateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup gateSetupCopy = CreateCopyGateOutputSetup(gateSetup);
            // Unlike the copy constructor, this gives the copy a new ID from the same rule instead
            // of the source gate's ID.
            gateSetupCopy.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateSetupCopy);
        }

        #region Implementation of IEquatable<ContextOutputSetup>

        public bool Equals(ContextOutputSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }


            // The lists are compared first, each in order with the element type's own Equals. Gate
            // IDs take part, so gate lists that differ only in numbering are unequal.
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

            if (ID != other.ID)
            {
                return false;
            }

            // The scalars are checked last, each within 1e-14.
            if (!Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, 1e-14))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, 1e-14))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as ContextOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
