/*
 * Holds the two box gates, A and B, and passes each operation to both in that order: setup
 * extraction and application, state changes, zone adjustment and index binding. Applied setups are
 * matched to gates by ID. A setup list can be mirrored across the index axis when the probe skew
 * flips to the opposite side. The class also tracks whether the gates already hold default values,
 * which decides whether entering Setup state resets them. It hands every gate the event raiser
 * that reports setup changes, or no raiser in Analysis state.
 */
using Minoza.BusinessCore.FullMatrixCapture.Fmc;
using Minoza.BusinessCore.FullMatrixCapture.VsaFiringLaw;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.BusinessCore.Utils;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.FullMatrixCapture.BoxGate
{
    public class BoxGates
    {
        /// <summary>
        /// Both gates are also stored in _gates, A first, so every loop and ExtractSetup's result
        /// go in the order A then B.
        /// </summary>
        private readonly BoxGate _gateA;
        private readonly BoxGate _gateB;
        private readonly List<BoxGate> _gates = new List<BoxGate>();
        private State _currentState;
        /// <summary>
        /// True once the gates hold defaults; while it is false, the next switch to Setup state
        /// resets both gates.
        /// </summary>
        private bool _areGatesInitializedToDefaultValues;

        public IReadOnlyList<IBoxGate> Gates => _gates;

        public IEditableBoxGate GateA => _gateA;

        public IEditableBoxGate GateB => _gateB;

        public bool AreGatesInitializedToDefaultValues => _areGatesInitializedToDefaultValues;

        public BoxGates(ITotalFocusingMethodComputationZone zone, ISetupChangedEventRaiser setupChangedEventRaiser, ITfmDataSourceUpdater tfmDataSourceUpdater, bool bindIndexToZone, State currentState = State.Acquisition)
        {
            _currentState = currentState;
            _areGatesInitializedToDefaultValues = false;

            // Both gates share the same zone, event raiser and data-source updater; only the ID
            // differs.
            _gateA = new BoxGate(zone, setupChangedEventRaiser, GateID.A, tfmDataSourceUpdater, bindIndexToZone);
            _gateB = new BoxGate(zone, setupChangedEventRaiser, GateID.B, tfmDataSourceUpdater, bindIndexToZone);

            _gates.Add(_gateA);
            _gates.Add(_gateB);
        }

        public List<BoxGateSetup> ExtractSetup()
        {
            var retVal = new List<BoxGateSetup>();
            foreach (var gate in _gates)
            {
                var setup = gate.ExtractSetup();
                retVal.Add(setup);
            }

            return retVal;
        }

        public void ApplySetup(IReadOnlyCollection<BoxGateSetup> setup, bool bindIndexToZone, bool areGatesInitializedToDefaultValues)
        {
            foreach (var gate in _gates)
            {
                // A gate whose ID has no entry gets a null setup, as does every gate when setup is
                // null; if IDs repeat, the first match wins.
                var gateSetup = setup?.FirstOrDefault(g => g.Id == (int)gate.Id);
                gate.ApplySetup(gateSetup, bindIndexToZone);
            }
            // The flag survives only outside Acquisition: in Acquisition it is forced to false
            // whatever the caller passes, so a later switch to Setup re-initializes the gates.
            _areGatesInitializedToDefaultValues = _currentState != State.Acquisition && areGatesInitializedToDefaultValues;
        }

        public void OnStateChanged(State state, ISetupChangedEventRaiser setupChangedEventRaiser)
        {
            _currentState = state;

            if (state == State.Setup)
            {
                // Only an entry into Setup while the flag is false resets both gates and enables
                // gate A; later entries keep the current gate values.
                if (!_areGatesInitializedToDefaultValues)
                {
                    InitializeAllGatesToDefaultValues();
                    _gateA.Enabled = true;
                    // First time Setup
                    _areGatesInitializedToDefaultValues = true;
                }
            }

            // Stop the changes events in Recall State;
            if (state == State.Analysis)
            {
                setupChangedEventRaiser = null;
            }

            // Every state change rebinds the raiser on both gates, so leaving Analysis restores
            // events with the raiser passed in.
            foreach (var gates in _gates)
            {
                gates.SetSetupChangedEventRaiser(setupChangedEventRaiser);
            }
        }

        public void AdjustGatesToZone()
        {
            //This method is required for TOFDs; when the number of encoded steps is changed using
            //both the 'Encoder max' and 'spatial resolution' variables, the result is an out of range gate.
            foreach (var gate in _gates)
            {
                gate.AdjustGateToZone();
            }
        }

        public void SetBindIndexToZone(bool bindIndexToZone)
        {
            foreach (var gate in _gates)
            {
                gate.BindIndexToZone = bindIndexToZone;
            }
        }

        internal void FlipBoxGatesIfNeeded(IReadOnlyCollection<BoxGateSetup> boxGatesSetup, bool bindIndexToZone, ProbePositioningChangeEventArgs probePositioningChangeEventArgs)
        {
            // Only a skew change can flip the gates, and only when the new skew is opposite to the
            // previous one according to SkewUtils.AreOpposite.
            if (probePositioningChangeEventArgs.PropertyName != nameof(probePositioningChangeEventArgs.ProbePositioning.Skew))
            {
                return;
            }

            if (!SkewUtils.AreOpposite(probePositioningChangeEventArgs.PreviousValue, probePositioningChangeEventArgs.ProbePositioning.Skew.Value))
            {
                return;
            }

            if (boxGatesSetup == null)
            {
                return;
            }

            // Mirrors each index range around zero and swaps its ends so start stays below end:
            // start 10, end 30 becomes start -30, end -10. The setup objects passed in are changed
            // in place.
            foreach (var boxGateSetup in boxGatesSetup)
            {
                var currentStart = boxGateSetup.IndexStart;
                boxGateSetup.IndexStart = -boxGateSetup.IndexEnd;
                boxGateSetup.IndexEnd = -currentStart;
            }

            // Reapplies the mirrored setups and keeps the current default-values flag.
            ApplySetup(boxGatesSetup, bindIndexToZone, _areGatesInitializedToDefaultValues);
        }

        private void InitializeAllGatesToDefaultValues()
        {
            foreach (var gate in _gates)
            {
                gate.InitializeDefaultValues();
            }
        }
    }
}
