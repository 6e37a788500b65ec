/*
 * Owns gate A and gate B of one TFM computation zone and applies each operation to both, A first.
 * The one-time default initialisation runs on the first OnStateChanged with Stopped while the flag
 * is false; it initialises both gates, enables A and sets the flag. ApplySetup overwrites the flag
 * with the caller's value. Setups are extracted and applied per gate, matched by numeric Id. A
 * skew reversal mirrors the index ranges of the supplied setups and re-applies them.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.BusinessCore.Utils;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    public class BoxGates
    {
        private readonly BoxGate _gateA;
        private readonly BoxGate _gateB;
        /// <summary>
        /// True once defaults have been applied or a setup has declared them applied; it gates the
        /// one-time initialisation in OnStateChanged.
        /// </summary>
        private bool _areGatesInitializedToDefaultValues;

        public IReadOnlyList<IBoxGate> Gates => _gates;

        public IEditableBoxGate GateA => _gateA;
        public IEditableBoxGate GateB => _gateB;
        public bool AreGatesInitializedToDefaultValues => _areGatesInitializedToDefaultValues;


        /// <summary>
        /// Holds gate A then gate B; every loop below runs in that order.
        /// </summary>
        private readonly List<BoxGate> _gates = new List<BoxGate>();

        /// <summary>
        /// Both gates share the same zone, setup raiser, data-source updater and initial index
        /// binding.
        /// </summary>
        public BoxGates(ITotalFocusingMethodComputationZone zone, ISetupChangedEventRaiser setupChangedEventRaiser, ITfmDataSourceUpdater tfmDataSourceUpdater, bool bindIndexToZone)
        {
            _areGatesInitializedToDefaultValues = false;
            _gateA = new BoxGate(zone, setupChangedEventRaiser, GateID.A, tfmDataSourceUpdater, bindIndexToZone);
            _gateB = new BoxGate(zone, setupChangedEventRaiser, GateID.B, tfmDataSourceUpdater, bindIndexToZone);

            _gates.Add(_gateA);
            _gates.Add(_gateB);
        }

        public List<BoxGateSetup> ExtractSetup()
        {
            var setups = new List<BoxGateSetup>();

            foreach (var gate in _gates)
            {
                var setup = gate.ExtractSetup();
                setups.Add(setup);
            }

            return setups;
        }

        public void ApplySetup(IReadOnlyCollection<BoxGateSetup> setup, bool bindIndexToZone, bool areGatesInitializedToDefaultValues)
        {
            foreach (var gate in _gates)
            {
                // A gate receives null when the collection is null or holds no entry with its Id.
                var gateSetup = setup?.FirstOrDefault(g => g.Id == (int)gate.Id);
                gate.ApplySetup(gateSetup, bindIndexToZone);
            }
            // The flag is overwritten only after both gates have taken their setup.
            _areGatesInitializedToDefaultValues = areGatesInitializedToDefaultValues;
        }

        public void OnStateChanged(State state, ISetupChangedEventRaiser setupChangedEventRaiser)
        {
            // For example, on the first Stopped with the flag false, defaults are applied and gate
            // A is enabled. Later Stopped transitions skip this block.
            if (state == State.Stopped && _areGatesInitializedToDefaultValues == false)
            {
                InitializeAllGatesToDefaultValues();
                _gateA.Enabled = true;
                _areGatesInitializedToDefaultValues = true;
            }

            if (state == State.Running)
            {
                setupChangedEventRaiser = null; // Prevent setup from being raised when in Run mode;
            }

            // Outside Running the caller's raiser is passed unchanged, so setup notifications
            // resume after a run ends.
            foreach (var boxGate in _gates)
            {
                boxGate.SetSetupChangedEventRaiser(setupChangedEventRaiser);
            }
        }

        public void AdjustGatesToZone()
        {
            foreach (var gate in _gates)
            {
                // Each adjustment counts as user input and raises setup-changed.
                gate.AdjustGateToZone(raiseSetupChanged: true, isUserInput: true);
            }
        }

        public void SetBindIndexToZone(bool bindIndexToZone)
        {
            foreach (var gate in _gates)
            {
                gate.BindIndexToZone = bindIndexToZone;
            }
        }

        private void InitializeAllGatesToDefaultValues()
        {
            foreach (var gate in _gates)
            {
                gate.InitializeDefaultValues();
            }
        }

        /// <summary>
        /// Acts only when Skew changed and SkewUtils reports the old and new skew as opposite. It
        /// also does nothing when no setups are given.
        /// </summary>
        internal void FlipBoxGatesIfNeeded(IReadOnlyCollection<BoxGateSetup> boxGatesSetup, bool bindIndexToZone, ProbePositioningChangeEventArgs probePositioningChangeEventArgs)
        {
            if (probePositioningChangeEventArgs.PropertyName != nameof(probePositioningChangeEventArgs.ProbePositioning.Skew))
            {
                return;
            }

            if (SkewUtils.AreOpposite(probePositioningChangeEventArgs.PreviousValue, probePositioningChangeEventArgs.ProbePositioning.Skew.Value) == false)
            {
                return;
            }

            if (boxGatesSetup == null)
            {
                return;
            }

            // Mirrors each index range about zero and mutates the caller's setup objects in place.
            // For example, start -10 and end 30 become start -30 and end 10, so start stays below
            // end.
            foreach (var setup in boxGatesSetup)
            {
                var indexStart = setup.IndexStart;
                setup.IndexStart = -setup.IndexEnd;
                setup.IndexEnd = -indexStart;
            }

            // Re-applies with the current defaults flag, so flipping never changes it.
            ApplySetup(boxGatesSetup, bindIndexToZone, _areGatesInitializedToDefaultValues);
        }
    }
}
