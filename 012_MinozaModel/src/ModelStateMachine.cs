namespace Minoza.Model
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using Minoza.BusinessCore;
    using Minoza.Diagnostics;
    using Minoza.Diagnostics.Model;
    using Minoza.Model.Diagnostic;

    /// <summary>
    /// Implementation of the system state machine.
    /// </summary>
    public class ModelStateMachine : IInternalStateMachine
    {
        /// <summary>
        /// The state transiter that executes the transition to the next state.
        /// </summary>
        private IInternalStateTransiter _stateTransiter;

        /// <summary>
        /// Dictionary associating the reachable states to the current state.
        /// </summary>
        private Dictionary<State, State[]> _reachableStates;

        /// <summary>
        /// Flag indicating if the acquisition has been paused or not.
        /// </summary>
        private bool _isPaused;

        /// <summary>
        /// Reference to the fatal error handler.
        /// </summary>
        private readonly Action<string> _fatalErrorHandler;

        /// <summary>
        /// Business Core.
        /// </summary>
        private readonly IBusinessCore _businessCore;

        /// <summary>
        /// The list of available states for the model.
        /// </summary>
        private readonly State[] _availableStates;

        /// <summary>
        /// Event associated the the model state changes.
        /// </summary>
        public event StateChangeHandler StateChanged;

        /// <summary>
        /// Event associated the next state to be defined in the model.
        /// </summary>
        public event Action<State> StateChanging;

        /// <summary>
        /// Models executor.
        /// </summary>
        /// <param name="businessCore"></param>
        /// <param name="defaultState"></param>
        /// <param name="availableStates"></param>
        /// <param name="fatalErrorHandler"></param>
        public ModelStateMachine(
            IBusinessCore businessCore,
            State defaultState,
            State[] availableStates,
            Action<string> fatalErrorHandler)
        {
            _businessCore = businessCore;

            CurrentState = defaultState;
            _availableStates = availableStates;

            _isPaused = false;
            _fatalErrorHandler = fatalErrorHandler;

            // Must run after _availableStates is assigned, because the reachability table is built
            // from it. Every state in the table maps only to states that are also in
            // availableStates.
            InitializeReachableStates();
        }

        /// <summary>
        /// Gets the current state of the model.
        /// </summary>
        public State CurrentState { get; private set; }

        /// <summary>
        /// Inits the state transitions.
        /// </summary>
        /// <param name="stateTransiter">Transiter for state transitions.</param>
        public void InitializeTransitions(IInternalStateTransiter stateTransiter)
        {
            // The transiter can be set only once; a second call throws rather than swapping
            // transitions partway through a session.
            if (_stateTransiter != null)
            {
                throw new InvalidOperationException("Do not initialize transitions twice.");
            }

            _stateTransiter = stateTransiter;
        }

        /// <summary>
        /// Method allowing to start the acquisition mode.
        /// </summary>
        /// <param name="startInspection">Starts inspection</param>
        public void StartAcquisition(bool startInspection)
        {
            try
            {
                // Does nothing when acquisition cannot be reached from the current state or is
                // already active, so repeated calls are harmless.
                if (!IsReachable(State.Acquisition) || CurrentState == State.Acquisition)
                {
                    return;
                }

                // The post-transition action has to be chosen from the state before the
                // transition, since ExecuteTransition changes CurrentState before running it.
                Action postTransitionToAcquisitionAction =
                    GetPostTransitionToAcquisitionAction(CurrentState, startInspection);
                ExecuteTransition(State.Acquisition, ExecuteStartAcquisitionTransition, postTransitionToAcquisitionAction);
                // Reached only if ExecuteTransition returned normally; on failure ManageError
                // rethrows, so the paused flag keeps its old value.
                _isPaused = false;
            }
            catch (Exception e)
            {
                this.ManageError("StartAcquisition", this.CurrentState.ToString(), e);
            }

            ValidateTransitionPostCondition();
        }
        /// <summary>
        /// Gets action to execute after transition form the specified state to acquisition.
        /// </summary>
        /// <param name="currentState"></param>
        /// <param name="startInspection"></param>
        /// <returns></returns>
        private Action GetPostTransitionToAcquisitionAction(State currentState, bool startInspection)
        {
            // The post-transition action is returned only when leaving Analysis with
            // startInspection set; every other case runs no extra step.
            if (currentState == State.Analysis && startInspection)
            {
                // Need to rerun tof analysis when returning from analysis i.e zoom on screen
                return this._stateTransiter.PostTransitionFromAnalysisToAcquisition;
            }

            return null;
        }

        /// <summary>
        /// Method allowing to pause or resume the acquisition mode.
        /// </summary>
        public void PauseOrResume()
        {
            try
            {
                // Pause and resume only apply to Acquisition and Analysis; calls in Calibration or
                // Setup do nothing.
                if (
                    CurrentState != State.Acquisition &&
                    CurrentState != State.Analysis)
                {
                    return;
                }

                // A paused acquisition is held in the Analysis state, so a true _isPaused flag is
                // only valid while CurrentState is Analysis.
                if (_isPaused == true)
                {
                    if (CurrentState != State.Analysis)
                    {
                        throw new InvalidOperationException("_isPaused should be false here");
                    }
                    if (!IsReachable(State.Acquisition))
                    {
                        return;
                    }
                    // Resuming from a pause uses the pause-specific transition and no
                    // post-transition action, which is different from leaving a real analysis.
                    ExecuteTransition(
                        State.Acquisition,
                        _stateTransiter.TransitionFromPauseToAcquisition, null);
                    _isPaused = false;
                }
                else
                    if (CurrentState == State.Analysis)
                    {
                    if (!IsReachable(State.Acquisition))
                    {
                        return;
                    }
                    Action postTransitionToAcquisitionAction =
                    GetPostTransitionToAcquisitionAction(CurrentState, true);
                    ExecuteTransition(State.Acquisition, ExecuteStartAcquisitionTransition, postTransitionToAcquisitionAction);
                    _isPaused = false;
                }
                else
                {
                    if (!IsReachable(State.Analysis))
                    {
                        return;
                    }
                    // Pausing moves into the Analysis state through the pause transition and then
                    // sets the flag that tells a pause apart from a real analysis.
                    ExecuteTransition(
                        State.Analysis,
                        _stateTransiter.TransitionFromAcquisitionToPause, null);
                    _isPaused = true;
                }
            }
            catch (Exception e)
            {
                this.ManageError("PauseOrResume", this.CurrentState.ToString(), e);
            }

            ValidateTransitionPostCondition();
        }

        /// <summary>
        /// Method allowing to go to Analysis.
        /// </summary>
        public void GoToAnalysis()
        {
            try
            {
                // A paused acquisition already sits in Analysis. Here it becomes a real analysis
                // in place, with no state change and no events raised.
                if(CurrentState == State.Analysis && _isPaused == true)
                {
                    _stateTransiter.TransitionFromPauseToAnalysis();
                    _isPaused = false;
                }
                // After that in-place change, CurrentState is Analysis, so the method returns
                // here.
                if (!IsReachable(State.Analysis) || CurrentState == State.Analysis)
                {
                    return;
                }

                ExecuteTransition(
                    State.Analysis,
                    _stateTransiter.TransitionFromAcquisitionToAnalysis);
            }
            catch (Exception e)
            {
                this.ManageError("GoToAnalysis", this.CurrentState.ToString(), e);
            }

            ValidateTransitionPostCondition();
        }

        /// <summary>
        /// Method allowing to go to Calibration.
        /// </summary>
        public void GoToCalibration()
        {
            try
            {
                if (!IsReachable(State.Calibration) || CurrentState == State.Calibration)
                {
                    return;
                }

                // Calibration can be reachable from Analysis or other states only through the
                // table; any source other than Acquisition or Setup falls through without a
                // transition.
                if (CurrentState == State.Acquisition)
                {
                    ExecuteTransition(
                        State.Calibration,
                        _stateTransiter.TransitionFromAcquisitionToCalibration);
                }
                else if (CurrentState == State.Setup)
                {
                    ExecuteTransition(
                        State.Calibration,
                        _stateTransiter.TransitionFromSetupToCalibration);
                }
            }
            catch (Exception e)
            {
                this.ManageError("GoToCalibration", this.CurrentState.ToString(), e);
            }

            ValidateTransitionPostCondition();
        }

        /// <summary>
        /// Method allowing to go to Setup.
        /// </summary>
        public void GoToSetup()
        {
            try
            {
                if (!IsReachable(State.Setup) || CurrentState == State.Setup)
                {
                    return;
                }

                // Any source other than Acquisition or Calibration falls through, and no
                // transition is run.
                if (CurrentState == State.Acquisition)
                {
                    ExecuteTransition(
                        State.Setup,
                        _stateTransiter.TransitionFromAcquisitionToSetup);
                }
                else if (CurrentState == State.Calibration)
                {
                    ExecuteTransition(
                        State.Setup,
                        _stateTransiter.TransitionFromCalibrationToSetup);
                }
            }
            catch (Exception e)
            {
                this.ManageError("GoToSetup", this.CurrentState.ToString(), e);
            }

            ValidateTransitionPostCondition();
        }

        /// <summary>
        /// Determins if a system state is reachable from the current system state. 
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>Whether the state is reachable.</returns>
        public bool IsReachable(State state)
        {
            // Throws KeyNotFoundException if CurrentState is not one of the four keys built in
            // InitializeReachableStates.
            return _reachableStates[this.CurrentState].Contains(state);
        }

        /// <summary>
        /// Executes a given transtions for a wanted state.
        /// </summary>
        /// <param name="stateToReach">The model state to reach.</param>
        /// <param name="transition">The transition to reach the state.</param>
        /// <param name="postTransition">Postransition</param>
        private void ExecuteTransition(State stateToReach, Action transition, Action postTransition = null)
        {
            // Throws before any event fires if InitializeTransitions has not been called.
            ValidateTransitionPrecondition();
            State oldState = CurrentState;

            try
            {
                // StateChanging fires before the transition with the target state. If the
                // transition throws, StateChanged does not fire and CurrentState keeps its old
                // value.
                if (StateChanging != null)
                {
                    StateChanging(stateToReach);
                }

                transition();
                // CurrentState is updated before the post-transition action runs. If that action
                // or a StateChanged handler throws, the new state stays in place even though the
                // error is reported.
                CurrentState = stateToReach;

                if(postTransition != null)
                {
                    postTransition();
                }

                if (StateChanged != null)
                {
                    StateChanged();
                }
            }
            catch (Exception e)
            {
                // The error is reported here and rethrown, and the public caller's catch then
                // reports it a second time.
                this.ManageError(stateToReach.ToString(), oldState.ToString(), e);
            }
        }

        /// <summary>
        /// Executes transition to go to the acquisition state.
        /// </summary>
        private void ExecuteStartAcquisitionTransition()
        {
            // This switches on the state being left, so it must run before CurrentState is
            // updated. Acquisition has no case and throws.
            switch (CurrentState)
            {
                case State.Analysis:
                    _stateTransiter.TransitionFromAnalysisToAcquisition();
                    break;
                case State.Setup:
                    _stateTransiter.TransitionFromSetupToAcquisition();
                    break;
                case State.Calibration:
                    _stateTransiter.TransitionFromCalibrationToAcquisition();
                    break;

                default:
                    throw new InvalidOperationException(
                        string.Format("Current state : {0} is unknown.", CurrentState));
            }
        }

        /// <summary>
        /// Validates the post condition for a transition to a given state.
        /// </summary>
        private void ValidateTransitionPostCondition()
        {
        }

        /// <summary>
        /// Validates the precondition for a transition to a given state.
        /// </summary>
        private void ValidateTransitionPrecondition()
        {
            if (_stateTransiter == null)
            {
                throw new InvalidOperationException(string.Format("{0} cannot be null.", nameof(_stateTransiter)));
            }
        }

        /// <summary>
        /// Manages the exception among others, send error on windows stack.
        /// </summary>
        /// <param name="newStateName">The new state name.</param>
        /// <param name="initialStateName">The initial state name.</param>
        /// <param name="e">Exception.</param>
        private void ManageError(string newStateName, string initialStateName, Exception e)
        {
            // The state names are passed in the order (new, initial), which is the reverse of the
            // sentence they fill.
            string text =
                "An error occurred into model state machine while transiting from  "
                + initialStateName
                + "  state to  "
                + newStateName
                + " state. ";

            // When there is an exception, only its message and stack trace go to diagnostics; the
            // full text goes to the log, the trace and the fatal handler.
            if (e != null)
            {
                text =
                    text
                    + " An exception has been caught by ModelStateMachine => The exception caught is : "
                    + e.Message
                    + ", and the related stack trace is  : "
                    + e.StackTrace;

                DiagnosticsLibrary.SendMessage(LevelEnum.Critical, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Critical, e.StackTrace);
            }
            else
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Critical, text);
            }

            //Log message
            DiagnosticSingleton.Instance.Logger.LogError(text, "ManageError");

            //Send to trace
            Trace.WriteLine(text);

            // The fatal handler runs before the rethrow, so it always sees the error even when a
            // caller swallows the exception.
            if (_fatalErrorHandler != null)
            {
                _fatalErrorHandler(text);
            }

            if (e != null)
            {
                // Using throw e resets the exception's stack trace to this method. The original
                // trace has already been captured in the text above.
                throw e;
            }
        }

        /// <summary>
        /// Inits the reachable states from all current state.
        /// </summary>
        private void InitializeReachableStates()
        {
            // Each enumerator is materialised here, so any change to the available states after
            // construction has no effect. States missing from this table make IsReachable throw.
            _reachableStates = new Dictionary<State, State[]>
                                   {
                                       { State.Acquisition, EnumerateReachableStatesFromAcquisition().ToArray() },
                                       { State.Analysis, EnumerateReachableStatesFromAnalysis().ToArray() },
                                       { State.Calibration, EnumerateReachableStatesFromCalibration().ToArray() },
                                       { State.Setup, EnumerateReachableStatesFromSetup().ToArray() }
                                   };
        }

        /// <summary>
        /// Enumerates the reachable states from the current state.
        /// </summary>
        /// <returns>Collection of reachable states.</returns>
        private IEnumerable<State> EnumerateReachableStatesFromAcquisition()
        {
            // Analysis is reachable from Acquisition only through a pause or GoToAnalysis;
            // Acquisition itself is never listed, since the methods treat it as a no-op.
            if (_availableStates.Contains(State.Setup))
            {
                yield return State.Setup;
            }

            if (_availableStates.Contains(State.Calibration))
            {
                yield return State.Calibration;
            }

            if (_availableStates.Contains(State.Analysis))
            {
                yield return State.Analysis;
            }
        }

        /// <summary>
        /// Enumerates the reachable states from the current state.
        /// </summary>
        /// <returns>Collection of reachable states.</returns>
        private IEnumerable<State> EnumerateReachableStatesFromAnalysis()
        {
            // From Analysis the only way forward is back to Acquisition, whether it was paused or
            // a real analysis.
            if (_availableStates.Contains(State.Acquisition))
            {
                yield return State.Acquisition;
            }
        }

        /// <summary>
        /// Enumerates the reachable states from the current state.
        /// </summary>
        /// <returns>Collection of reachable states.</returns>
        private IEnumerable<State> EnumerateReachableStatesFromCalibration()
        {
            if (_availableStates.Contains(State.Acquisition))
            {
                yield return State.Acquisition;
            }

            if (_availableStates.Contains(State.Setup))
            {
                yield return State.Setup;
            }
        }

        /// <summary>
        /// Enumerates the reachable states from the current state.
        /// </summary>
        /// <returns>Collection of reachable states.</returns>
        private IEnumerable<State> EnumerateReachableStatesFromSetup()
        {
            if (_availableStates.Contains(State.Acquisition))
            {
                yield return State.Acquisition;
            }

            if (_availableStates.Contains(State.Calibration))
            {
                yield return State.Calibration;
            }
        }
    }
}
