/*
 * Holds one context's output settings: a list of gates, emitter and receiver element lists, an ID,
 * the A-scan and programmed A-scan start and range, and a beam delay. The default constructor
 * fills fixed defaults. The copy constructor deep-copies gates and elements but leaves ID unset.
 * AddDefaultGate and AddCopyOf append gates numbered after the last one, building them through two
 * protected virtual factories so a subclass can supply its own gate type. Equals compares the
 * three lists in order, then the scalars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        /// <summary>
        /// Field initializers run before either constructor body, so every instance starts with
        /// three empty lists.
        /// </summary>
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup>  ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// Neither constructor sets this, so a copy keeps 0 until its owner assigns one, as
        /// ContextGroupOutputSetup.AddCopyOf does.
        /// </summary>
        public uint ID;

        public double AScanStart;
        public double AScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;
        
        public double BeamDelay;


        public ContextOutputSetup()
        {
            // Defaults: the A-scan starts at 0 with range 3200 and no beam delay.
            // ProgrammedAScanRange is assigned after AScanRange, so it picks up the same 3200.
            AScanStart = 0;
            AScanRange = 3200;
            BeamDelay = 0;
            ProgrammedAScanStart = 0;
            ProgrammedAScanRange = AScanRange;
        }

        public ContextOutputSetup(ContextOutputSetup other)
        {
            // Copies every scalar except ID.
            AScanStart = other.AScanStart;
            AScanRange = other.AScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            // Each gate is copied through the virtual factory and then given the source's ID,
            // because GateOutputSetup's copy constructor leaves ID out. An override of
            // CreateCopyGateOutputSetup runs here before any subclass constructor body.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // The initializer's empty lists are replaced with new lists of new ElementOutputSetup
            // objects, so editing an element of the copy leaves the source unchanged.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

         /// <summary>
         /// Only AddDefaultGate calls this. An override can return a derived gate type.
         /// </summary>
         protected virtual GateOutputSetup NewGateOutputSetup()
        {
            return new GateOutputSetup();
        }

        /// <summary>
        /// Called by the copy constructor and by AddCopyOf.
        /// </summary>
        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            return new GateOutputSetup(source);
        }
        
        /// <summary>
        ///     Add a default gate output setup typically as a single default gate output setup is needed
        /// </summary>
        public void AddDefaultGate()
        {
            GateOutputSetup gateSetup = NewGateOutputSetup();
            // The new ID is the last gate's ID plus 1, or 0 on an empty list: IDs 0, 1, 4 give 5.
            // It follows the last entry, not the largest, so a list with IDs 4, 1 gives 2.
            gateSetup.ID = (GateOutputSetups.LastOrDefault()?.ID + 1) ?? 0;
            GateOutputSetups.Add(gateSetup);
        }

        /// <summary>
        ///     Will create a copy of the gate and add it to the series of gates. the
        ///     ID of the copy will start at the end of the list and the setting of the copy will be the setting of the
        ///     gate it has been copied from.
        /// </summary>
        /// <param name="gateSetup">The gate setup that will serve as the base for copying</param>
        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gateSetup);
            // The copy keeps the source's settings but takes a fresh last-plus-one ID. Copying
            // gate 0 into a list ending at ID 3 adds a gate with ID 4.
            gateCopy.ID = (GateOutputSetups.LastOrDefault()?.ID + 1) ?? 0;
            GateOutputSetups.Add(gateCopy);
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

            // The lists are compared first and in order through each item's typed Equals, so gates
            // [A, B] and [B, A] are unequal.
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

            // ID must match exactly, and the five doubles within 1e-14.
            return ID == other.ID && Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, 1e-14) 
                                  && Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, 1e-14) 
                                  && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14) 
                                  && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
                                  && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14) ;
        }

        /// <summary>
        /// A non-matching type becomes null through as, and the typed overload returns false for
        /// null.
        /// </summary>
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
