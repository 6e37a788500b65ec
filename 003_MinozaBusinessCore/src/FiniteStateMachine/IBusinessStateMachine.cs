/*
 * Disposable state machine over the business core that moves between acquisition, setup,
 * calibration and analysis. Transitions are reported through the StateChanging and StateChanged
 * events.
 */
using System;

namespace Minoza.BusinessCore.FiniteStateMachine
{
    public interface IBusinessStateMachine : IDisposable
    {
        IBusinessCore BusinessCore { get; }
        Model.State CurrentState { get; }
        void ResumeAcquisition();
        void GoToSetup();
        void GoToCalibration();
        void GoToAnalysis(bool isPaused);

        event EventHandler<Model.State> StateChanging;
        event EventHandler<Model.State> StateChanged;
    }
}
