/*
 * Starts the three wedge delay calibrations, and applies or resets lateral wave synchronization
 * and lateral wave removal.
 */
namespace Minoza.Model
{
    public interface ITofdCalibrations
    {
        void CalibrateWedgeDelay();

        void CalibrateWedgeDelayAndPcs();

        void CalibrateWedgeDelayAndCalculateVelocity();

        void SynchronizeLateralWave();
        void ResetSynchronizeLateralWave();

        void RemoveLateralWave();
        void ResetRemoveLateralWave();
    }
}
