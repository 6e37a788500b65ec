/*
 * Declares twelve state moves: both directions between Acquisition and each of Calibration, Setup,
 * Analysis and Pause, and between Setup and Calibration. It adds Pause to Analysis and a Post step
 * for Analysis to Acquisition. Analysis has no declared move to any state other than Acquisition.
 */
namespace Minoza.Model
{
    public interface IInternalStateTransiter
    {
        void TransitionFromAcquisitionToCalibration();

        void TransitionFromCalibrationToAcquisition();

        void TransitionFromAcquisitionToSetup();

        void TransitionFromSetupToAcquisition();

        void TransitionFromAcquisitionToAnalysis();

        void TransitionFromAnalysisToAcquisition();

        void PostTransitionFromAnalysisToAcquisition();

        void TransitionFromAcquisitionToPause();

        void TransitionFromPauseToAcquisition();

        void TransitionFromPauseToAnalysis();

        void TransitionFromSetupToCalibration();

        void TransitionFromCalibrationToSetup();
    }
}
