/*
 * Provides a process-wide singleton that mirrors a business state machine's current state as six
 * observable booleans and updates all of them on each StateChanged event. Create should be called
 * with the real state machine before other code relies on the values. Until then, Instance lazily
 * builds an unbound accessor whose observables keep their defaults (in-state flags false, negated
 * flags true) and leaves IsInitialized false, so a later Create still replaces it. Dispose
 * unsubscribes and resets the singleton so that Create can run again.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.FiniteStateMachine;

namespace Minoza.Model.Tool
{
    public sealed class StateMachineAccessor
    {
        private readonly IBusinessStateMachine _stateMachine;

        private static StateMachineAccessor _instance;
        public static StateMachineAccessor Instance
        {
            get
            {
                // Create(null) assigns a fresh unbound accessor here; a later Create(stateMachine)
                // installs a different instance, so observables taken from this one are separate
                // objects.
                if (_instance == null)
                {
                    Create(null);
                }
                return _instance;
            }
            private set { _instance = value; }
        }

        public static bool IsInitialized
        {
            get;
            private set;
        }


        public IObservableValue<bool> IsInAnalysisState
        {
            get;
        }

        public IObservableValue<bool> IsInAcquisitionState
        {
            get;
        }

        public IObservableValue<bool> IsInCalibrationState
        {
            get;
        }

        public IObservableValue<bool> NotInAnalysisState
        {
            get;
        }

        public IObservableValue<bool> NotInAcquisitionState
        {
            get;
        }

        public IObservableValue<bool> NotInAnalysisNorAcquisition
        {
            get;
        }

        public static void Create(IBusinessStateMachine stateMachine)
        {
            // Once a state machine has been bound, further Create calls are ignored, whatever
            // machine they pass.
            if (!IsInitialized)
            {
                Instance = new StateMachineAccessor(stateMachine);
            }
        }

        public static void Dispose()
        {
            if (_instance != null)
            {
                _instance.Unregister();
                _instance = null;
            }
            // Reset even when no instance exists, so the next Create always builds a new accessor.
            IsInitialized = false;
        }

        private StateMachineAccessor(IBusinessStateMachine stateMachine)
        {
            IsInAnalysisState = new ObservableValueBuilder<bool>("IsInAnalysisState")
                .SetValue(false)
                .BuildResult("IsInAnalysisState");

            IsInAcquisitionState = new ObservableValueBuilder<bool>("IsInAcquisitionState")
                .SetValue(false)
                .BuildResult("IsInAcquisitionState");

            IsInCalibrationState = new ObservableValueBuilder<bool>("IsInCalibrationState")
                .SetValue(false)
                .BuildResult("IsInCalibrationState");

            NotInAnalysisState = new ObservableValueBuilder<bool>("NotInAnalysisState")
                .SetValue(true)
                .BuildResult("NotInAnalysisState");

            NotInAcquisitionState = new ObservableValueBuilder<bool>("NotInAcquisitionState")
                .SetValue(true)
                .BuildResult("NotInAcquisitionState");

            NotInAnalysisNorAcquisition = new ObservableValueBuilder<bool>("NotInAnalysisNorAcquisition")
                .SetValue(true)
                .BuildResult("NotInAnalysisNorAcquisition");

            // Without a state machine, no handler is attached and UpdateStates is never called,
            // which keeps the private helpers from reading a null _stateMachine.
            if (stateMachine != null)
            {
                _stateMachine = stateMachine;
                _stateMachine.StateChanged += OnStateMachineStateChanged;
                UpdateStates();
                IsInitialized = true;
            }
        }

        private void OnStateMachineStateChanged(object sender, State state)
        {
            UpdateStates();
        }

        /// <summary>
        /// Recomputes all six flags from CurrentState. For example, in Calibration
        /// IsInCalibrationState is true, IsInAnalysisState and IsInAcquisitionState are false, and
        /// all three negated flags are true; in Analysis, NotInAnalysisState and
        /// NotInAnalysisNorAcquisition become false.
        /// </summary>
        private void UpdateStates()
        {
            IsInAnalysisState.Value = IsInAnalysis();
            IsInAcquisitionState.Value = IsInAcquisition();
            IsInCalibrationState.Value = IsInCalibration();
            NotInAnalysisState.Value = !IsInAnalysis();
            NotInAcquisitionState.Value = !IsInAcquisition();
            NotInAnalysisNorAcquisition.Value = !IsInAnalysis() && !IsInAcquisition();
        }

        private bool IsInAnalysis()
        {
            return _stateMachine.CurrentState == State.Analysis;
        }

        private bool IsInAcquisition()
        {
            return _stateMachine.CurrentState == State.Acquisition;
        }

        private bool IsInCalibration()
        {
            return _stateMachine.CurrentState == State.Calibration;
        }

        private void Unregister()
        {
            if (_stateMachine != null)
            {
                _stateMachine.StateChanged -= OnStateMachineStateChanged;
            }
        }
    }
}
