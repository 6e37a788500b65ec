using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Provide lateral wave API
    /// </summary>
    public interface ILateralWave
    {
        /// <summary>
        /// Synchronize lateral wave in group if possible
        /// return true if the processing is done.
        /// </summary>
        bool SynchronizeLateralWave(GroupIdentifier groupId, double refAScanPositionOnScanAxisInmm, double lowerScanBoundaryInmm, double upperScanBoundaryInmm, ITofdCalibrationReporter reporter);

        /// <summary>
        /// Remove lateral wave in group if possible
        /// return true if the processing is done.
        /// </summary>
        bool RemoveLateralWave(GroupIdentifier groupId, double refAScanPositionOnScanAxisInmm, double lowerScanBoundaryInmm, double upperScanBoundaryInmm, ITofdCalibrationReporter reporter);

        /// <summary>
        /// Reset lateral wave to synchronized data in group if possible
        /// return true if the processing is done.
        /// </summary>
        bool ResetToSynchronizedData(GroupIdentifier groupId, double lowerScanBoundaryInmm, double upperScanBoundaryInmm, ITofdCalibrationReporter reporter);

        /// <summary>
        /// Reset lateral wave to original data in group if possible
        /// return true if the processing is done.
        /// </summary>
        bool ResetToOriginalData(GroupIdentifier groupId, double lowerScanBoundaryInmm, double upperScanBoundaryInmm, ITofdCalibrationReporter reporter);
    }
}
