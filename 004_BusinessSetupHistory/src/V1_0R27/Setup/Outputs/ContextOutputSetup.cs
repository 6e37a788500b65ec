/*
 * Describes one beam context's output: requested and hardware-programmed A-scan windows in
 * nanoseconds, a beam delay, and lists of gates, emitter elements and receiver elements. Gates are
 * added through two virtual factories, one for defaults and one for copies, and each added gate
 * gets an ID one above that of the last gate. The copy constructor builds new gate and element
 * objects, so the copy shares no list items with its source. Equality compares the three lists in
 * order, then the ID and five timing values within a 1e-14 tolerance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup.Outputs
{
    //---------------------------------------------------------------------------------------
    // ContextOutputSetup
    /// <summary>
    /// Description of the default output context.
    /// </summary>
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        [Description("Beam context identifier in the beams configuration.")]
        public uint ID;

        [Description("Requested start of the A-scan data part that should be transmitted from the acquisition unit in ns.")]
        public double RequestedAScanStart;

        [Description("Requested range of the A-scan data part that should be transmitted from the acquisition unit in ns.")]
        public double RequestedAScanRange;

        [Description("Actual start of the A-scan data part that should be transmitted from the acquisition unit in ns (as supported by the hardware).")]
        public double ProgrammedAScanStart;

        [Description("Actual range of the A-scan data part that should be transmitted from the acquisition unit in ns (as supported by the hardware).")]
        public double ProgrammedAScanRange;

        [Description("Beam delay caused by the wedge geometry or wedge velocity but not the material under test, in ns.")]
        public double BeamDelay;

        /// <summary>
        /// The three lists start empty through field initializers, which run before either
        /// constructor body.
        /// </summary>
        [Description("List of the output gate of the context.")]
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        [Description("List of the emitter element of the context.")]
        public List<ElementOutputSetup> EmitterElementOutputSetups  = new List<ElementOutputSetup>();

        [Description("List of the receiver element of the context.")]
        public List<ElementOutputSetup> ReceiverElementOutputSetups  = new List<ElementOutputSetup>();

        //-----------------------------------------------------------------------------------
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            // A new context asks for a 3200 ns window starting at 0, and the programmed window
            // starts out matching the request.
            RequestedAScanRange = 3200;
            BeamDelay = 0;
            ProgrammedAScanStart = 0;
            ProgrammedAScanRange = RequestedAScanRange;
        }
        public ContextOutputSetup(ContextOutputSetup other)
        {
            // ID is not copied, so the copy keeps 0 until a caller such as
            // ContextGroupOutputSetup.AddCopyOf assigns one.
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                // This virtual call runs inside the constructor, so a subclass override runs
                // before that subclass's own constructor body.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID unset, so it is restored here, and
                // each gate keeps the ID it had in the source.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt with the same Delay, Index and State, and the result
            // replaces the empty list from the initializer.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        //-----------------------------------------------------------------------------------
        protected virtual GateOutputSetup NewGateOutputSetup()
        {
            return new GateOutputSetup();
        }

        //-----------------------------------------------------------------------------------
        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            return new GateOutputSetup(source);
        }

        //-----------------------------------------------------------------------------------
        public void AddDefaultGate()
        {
            var gateSetup = NewGateOutputSetup();
            // An empty list gives ID 0; after gates with IDs 0 and 1, the next gets 2. The ID
            // follows the last list item, not the highest.
            gateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateSetup);
        }

        //-----------------------------------------------------------------------------------
        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var gateOutput = CreateCopyGateOutputSetup(gateSetup);
            // The copy gets a new ID, and gate equality includes ID, so the copy compares unequal
            // to its source unless the IDs happen to match.
            gateOutput.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateOutput);
        }

        //-----------------------------------------------------------------------------------
        public bool Equals(ContextOutputSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Lists are checked before the scalars, each pair by position through the item type's
            // typed Equals, so a reordered list compares unequal.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
                return false;

            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
                return false;

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
                return false;

            return ID == other.ID
                   && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            return Equals(other as ContextOutputSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
