using System;

namespace Minoza.BusinessCore.FiniteStateMachine
{
    /// <summary>
    /// Interface used for state machine
    /// </summary>
    public interface IBusinessStateMachine : IDisposable
    {
        /// <summary>
        /// Business Core API
        /// </summary>
        IBusinessCore BusinessCore { get; }

        /// <summary>
        /// Gives the current state of FSM
        /// </summary>
        Model.State CurrentState { get; }

        /// <summary>
        /// Function to start the acquisition of ultrasound data from setup state
        /// </summary>
        void ResumeAcquisition();

        /// <summary>
        /// Function to cause a transition to the setup state.
        /// </summary>
        void GoToSetup();

        /// <summary>
        /// Function to cause a transition to the calibration state.
        /// </summary>
        void GoToCalibration();

        /// <summary>
        /// Function to cause a transition to the analysis state.
        /// </summary>
        void GoToAnalysis(bool isPaused);

        /// <summary>
        /// Raised just before a state changes.
        /// </summary>
        event EventHandler<Model.State> StateChanging;
        
        /// <summary>
        /// Raised just after a state changes.
        /// </summary>
        event EventHandler<Model.State> StateChanged;
    }
}
