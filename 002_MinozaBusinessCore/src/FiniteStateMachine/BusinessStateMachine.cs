/*
 * Wraps a state machine from the StateMachine library, which works with string state names, and
 * exposes it as the typed business state machine. The constructor subscribes to the inner
 * machine's error, changing and changed events. Change events are raised again with the names
 * parsed into State. An error event sets a flag, and from then on the BusinessCore and
 * CurrentState getters throw. Every GoTo method funnels into GoToState, which assigns the target
 * name to the inner machine and logs when the machine throws or ends in its error state.
 * ResumeAcquisition and GoToAnalysis then set the pipeline pause flag once the transition has
 * returned.
 */
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Diagnostic;
using Minoza.Model;
using System;
using StateMachine;
using IStateMachine = StateMachine.IStateMachine;

namespace Minoza.BusinessCore.FiniteStateMachine
{
    /// <summary>
    /// Class that represents business state machine.
    /// </summary>
    /// <remarks>
    /// Thread Safety: This class is not Thread Safe.
    /// </remarks>
    internal sealed class BusinessStateMachine : IBusinessStateMachine
    {
        /// <summary>
        /// The inner machine knows states only by name; names are converted to and from State with
        /// ToString and Enum.Parse.
        /// </summary>
        private readonly IStateMachine _realMachine;
        /// <summary>
        /// Receives the error message when the inner machine enters its error state; it may be
        /// null, in which case the notification is skipped.
        /// </summary>
        private readonly Action<string> _configurationErrorHandler;
        private readonly IBusinessCore _businessCore;

        /// <summary>
        /// Set only by OnErrorState and never cleared, so every later read of BusinessCore or
        /// CurrentState throws.
        /// </summary>
        private bool _hasEnteredErrorStateOfDoom = false;
        /// <summary>
        /// Kept, along with the exception below, only for the message built by
        /// SignalHasEnteredErrorStateOfDoom.
        /// </summary>
        private string _whatMayHaveHappened;
        private Exception _exceptionThatLedToErrorStateOfDoom;

        /// <inheritdoc /> 
        public IBusinessCore BusinessCore
        {
            get
            {
                // Throws instead of returning, so ResumeAcquisition and GoToAnalysis fail at this
                // read even after their transition call has returned.
                if (_hasEnteredErrorStateOfDoom)
                {
                    SignalHasEnteredErrorStateOfDoom();
                }
                return _businessCore;
            }
        }

        /// <inheritdoc />
        public State CurrentState
        {
            get
            {
                if (_hasEnteredErrorStateOfDoom)
                {
                    SignalHasEnteredErrorStateOfDoom();
                }
                // Enum.Parse throws ArgumentException if the inner machine's current name is not a
                // member of State.
                return (State)Enum.Parse(typeof(State), _realMachine.CurrentState);
            }
        }

        /// <inheritdoc />
        public event EventHandler<State> StateChanging;

        /// <inheritdoc />
        public event EventHandler<State> StateChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessStateMachine" /> class.
        /// </summary>
        /// <param name="business">The business core component.</param>
        /// <param name="realMachine">The state machine core.</param>
        /// <param name="configurationErrorHandler">The configuration error handler.</param>
        public BusinessStateMachine(IBusinessCore business, IStateMachine realMachine, Action<string> configurationErrorHandler)
        {
            _businessCore = business;
            _realMachine = realMachine;
            _configurationErrorHandler = configurationErrorHandler;

            _realMachine.EnteringErrorStateHandler += OnErrorState;
            _realMachine.StateChangingEvent += OnStateChangingEvent;
            _realMachine.StateChangedEvent += OnStateChangedEvent;
        }

        private void OnErrorState(StateMachine.EventArguments.EnteringErrorStateEventArg arg)
        {
            _hasEnteredErrorStateOfDoom = true;
            _whatMayHaveHappened = arg.FormatedMessage;
            _exceptionThatLedToErrorStateOfDoom = arg.LastException;

            // Only one message is passed to the handler; the formatted message and the full
            // exception are kept for the later throw.
            string exceptionMessage = GetInnerExceptionMessage(arg.LastException);
            _configurationErrorHandler?.Invoke(exceptionMessage);
        }

        private void SignalHasEnteredErrorStateOfDoom()
        {
            string ex = GetInnerExceptionMessage(_exceptionThatLedToErrorStateOfDoom);
            throw new InvalidProgramException("An unrecoverable error has happened.\n\n Exception: " + ex + " \n\n Additionnal information: " + _whatMayHaveHappened);
        }

        private static string GetInnerExceptionMessage(Exception e)
        {
            // Uses the message of the immediate inner exception when there is one, otherwise the
            // exception's own message; deeper nesting is not followed, so A wrapping B wrapping C
            // yields B's message.
            return e.InnerException == null ? e.Message : e.InnerException.Message;
        }

        #region Events Handlers

        private void OnStateChangingEvent(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if this event arrives with another argument
            // type; the destination name is parsed the same way as in CurrentState.
            var eventArg = (StateMachine.EventArguments.StateChangingEventArg)e;
            StateChanging?.Invoke(this, (State)Enum.Parse(typeof(State), eventArg.DestinationStateName));
        }

        private void OnStateChangedEvent(object sender, EventArgs e)
        {
            // Reads the CurrentState property, so once the error flag is set this handler throws
            // instead of raising StateChanged.
            StateChanged?.Invoke(this, CurrentState);
        }

        #endregion Events Handlers

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Detaches the two change handlers so that a disposed wrapper no longer raises
            // StateChanging or StateChanged, then disposes the business core it was given.
            _realMachine.StateChangingEvent -= OnStateChangingEvent;
            _realMachine.StateChangedEvent -= OnStateChangedEvent;
            _businessCore.Dispose();
        }

        #endregion IDisposable Members

        /// <summary>
        /// Resumes acquisition.
        /// </summary>
        public void ResumeAcquisition()
        {
            GoToState(State.Acquisition);
            // Unpausing happens after the transition, so the acquisition entering rule still runs
            // with the pause flag it had before.
            BusinessCore.DataPipeline.IsPaused = false;
        }

        /// <summary>
        /// Goes to analysis.
        /// By default, the done at same time allows to restart data pipeline immediately after the analysis start.
        /// If it is not the first time we enter the analysis state, then the pipeline can already be running or finishing to run. In this case,
        /// this option will let newly coming data appended with the data already in the pipeline.
        /// </summary>
        public void GoToAnalysis(bool isPaused)
        {
            GoToState(State.Analysis);
            // Applied after the transition, so the analysis entering rule runs first; passing
            // false lets newly arriving data flow at once.
            BusinessCore.DataPipeline.IsPaused = isPaused;
        }

        /// <summary>
        /// Goes to calibration.
        /// </summary>
        public void GoToCalibration()
        {
            GoToState(State.Calibration);
        }

        /// <summary>
        /// Goes to setup.
        /// </summary>
        public void GoToSetup()
        {
            GoToState(State.Setup);
        }

        private void GoToState(State state)
        {
            var newStateName = state.ToString();
            // Asking for the current state does nothing, so entering and leaving rules are not
            // rerun; calling GoToSetup twice runs the setup entering rule once.
            if (_realMachine.CurrentState == newStateName)
            {
                return;
            }

            using (DiagnosticSingleton.Instance.Scope("The business state machine is transiting from  " + _realMachine.CurrentState + "  state to  " + newStateName + " state."))
            {
                try
                {
                    // This assignment requests the transition from the inner machine, whose
                    // leaving and entering rules were registered by StateMachineBuilder.
                    _realMachine.CurrentState = newStateName;

                    // A transition can end in the inner error state without an exception reaching
                    // this point, so that case is logged here as well.
                    if (_realMachine.CurrentState == _realMachine.ErrorStateName)
                    {
                        LogError(newStateName);
                    }
                }
                catch (Exception ex)
                {
                    LogError(newStateName, ex);
                    // A bare throw rethrows after logging and keeps the original stack trace.
                    throw; //no-lint
                }
            }
        }

        /// <summary>
        /// Logs the caught exception if there is one, then the inner machine's last caught
        /// exception if there is one, so a call produces zero, one or two messages.
        /// </summary>
        private void LogError(string newStateName, Exception e = null)
        {
            LogArgumentException(e, newStateName);
            LogStateMachineLastException(newStateName);
        }

        private static void LogArgumentException(Exception e, string newStateName)
        {
            if (e == null)
            {
                return;
            }

            string message = "The exception caught is : " + e.Message + ", and the related stack trace is  : " + e.StackTrace + " going into state " + newStateName;
            System.Diagnostics.Trace.WriteLine(message);
            DiagnosticSingleton.Instance.Logger.LogError(message);
        }

        private void LogStateMachineLastException(string newStateName)
        {
            if (_realMachine.LastExceptionCatch == null)
            {
                return;
            }

            // CurrentState is read at logging time, so it names the state the machine ended in
            // rather than the one it left.
            string message = "An error occur into business state machine on transiting from  " + _realMachine.CurrentState + "  state to  " + newStateName + " state. The state machine inner error is : " + _realMachine.LastExceptionCatch.Message + " + And the related trace is : " + _realMachine.LastExceptionCatch.StackTrace + ".";
            DiagnosticSingleton.Instance.Logger.LogError(message);
            System.Diagnostics.Trace.WriteLine(message);
        }
    }
}
