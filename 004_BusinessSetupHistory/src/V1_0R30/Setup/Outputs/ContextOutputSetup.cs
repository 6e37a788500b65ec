/*
 * Holds one context's gates, emitter and receiver element lists, requested and programmed A-scan
 * start and range, and beam delay. New gates get an ID one past the last gate, and copies are
 * built through virtual factories. The copy constructor duplicates gates and element entries, so
 * the copy shares no list or entry with its source. Equality walks all three lists in order, then
 * checks the ID exactly and the scalar values within tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        #region Public Attributes

        /// <summary>
        /// The gate list and both element lists start empty, so Equals can call SequenceEqual on
        /// them directly.
        /// </summary>
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        public uint ID;

        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();

        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public double RequestedAScanStart;

        public double RequestedAScanRange;

        public double ProgrammedAScanStart;

        public double ProgrammedAScanRange;

        public double BeamDelay;

        #endregion

        /// <summary>
        /// Sets the requested range to 3200 and starts the programmed range equal to it; ID stays
        /// 0.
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
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            // Each gate is rebuilt through the virtual copy factory and then given the source
            // gate's ID, because GateOutputSetup's copy constructor leaves ID at 0. Keeping the
            // IDs lets the copied gates compare equal to the originals.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Creates new ElementOutputSetup objects with the same delay, index and state, so
            // editing an element in the copy leaves the source untouched.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        #region Protected Methods

        protected virtual GateOutputSetup NewGateOutputSetup()
        {
            return new GateOutputSetup();
        }

        /// <summary>
        /// Also runs inside the copy constructor, so an override executes before a derived class's
        /// constructor body has set its own fields.
        /// </summary>
        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            return new GateOutputSetup(source);
        }
        #endregion

        #region Public Methods

        public void AddDefaultGate()
        {
            GateOutputSetup gate = NewGateOutputSetup();
            // An empty list gives ID 0, otherwise the last gate's ID plus 1; gates 0 and 3 lead to
            // 4.
            gate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gate);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup gate = CreateCopyGateOutputSetup(gateSetup);
            // The copy gets a new ID by the same rule, so unless that number equals the source's
            // ID, it differs from the source gate under Equals even when all settings match.
            gate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gate);
        }
        #endregion

        #region Business Management methods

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

            // The gate, emitter and receiver lists are compared in order before the scalar values;
            // any difference in length, order or content returns false early.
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
                   Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart) &&
                   Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange) &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay);
        }

        public override bool Equals(Object other)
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
