namespace Minoza.Model
{
    /// <summary>
    /// Adds transitions to the read-only state machine: start acquisition, pause or resume, and go
    /// to analysis, calibration or setup.
    /// </summary>
    public interface IStateMachine : IReadOnlyStateMachine
    {
        void StartAcquisition(bool startInspection = true);

        void PauseOrResume();

        void GoToAnalysis();

        void GoToCalibration();

        void GoToSetup();
    }
}
