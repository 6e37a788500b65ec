/*
 * Describes one output context: requested and programmed A-scan start and range, a beam delay, and
 * lists of gates and of emitter and receiver elements. Gates are appended with IDs following the
 * last one, and the copy constructor duplicates gates and elements into new instances. Equality
 * compares the three lists in order first, then the ID and the five doubles with a 1e-14
 * tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        /// <summary>
        /// ID of the output.
        /// </summary>
        public uint ID;
     
        /// <summary>
        /// Requested A-scan start.
        /// </summary>
        public double RequestedAScanStart;

        /// <summary>
        /// Requested A-scan range.
        /// </summary>
        public double RequestedAScanRange;

        /// <summary>
        /// Programmed A-scan start. 
        /// </summary>
        public double ProgrammedAScanStart;

        /// <summary>
        /// Programmed A-scan range.
        /// </summary>
        public double ProgrammedAScanRange;

        /// <summary>
        /// Liste of all gates setup in the output
        /// </summary>
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        /// <summary>
        /// Liste of all the emitter elements
        /// </summary>
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// Liste of all the receiver elements
        /// </summary>
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// Beam's delay.
        /// </summary>
        public double BeamDelay;

        /// <summary>
        /// Defaults: requested start 0 and range 3200, beam delay 0, and the programmed values set
        /// to match the requested ones, so a new context starts with ProgrammedAScanRange 3200.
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
            // The gate list already exists from its field initializer before this body runs, so
            // gates can be added directly; each is duplicated through the virtual
            // CreateCopyGateOutputSetup, and a derived override runs here before the derived
            // constructor's own body.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID at 0, so the source gate's ID is
                // restored here; without it the copied gates would fail Equals against the
                // source's gates, which compare ID.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt as a new ElementOutputSetup with Delay, Index and State, so
            // later edits to the copy's elements do not reach the source's.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        #region Gates setting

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
            GateOutputSetup newGate = NewGateOutputSetup();
            // For an empty list the new gate gets ID 0; otherwise it gets the last gate's ID plus
            // one, so gates 0 and 1 lead to 2.
            newGate.ID = (GateOutputSetups.LastOrDefault() == null) ? 0 : GateOutputSetups.LastOrDefault().ID + 1;

            GateOutputSetups.Add(newGate);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup newGate = CreateCopyGateOutputSetup(gateSetup);
            newGate.ID = (GateOutputSetups.LastOrDefault() == null) ? 0 : GateOutputSetups.LastOrDefault().ID + 1;

            GateOutputSetups.Add(newGate);
        }

        #endregion

        #region Interfaces implementation
        
        public bool Equals(ContextOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Lists are compared before the scalar fields; each SequenceEqual needs equal counts
            // and matches items pairwise in order through their typed Equals.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups)) return false;
            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups)) return false;
            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups)) return false;
            if (ID != other.ID) return false;
            if (!Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14)) return false;
            if (!Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14)) return false;
            if (!Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)) return false;
            if (!Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)) return false;
            if (!Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14)) return false;
            
            return true;
        }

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
