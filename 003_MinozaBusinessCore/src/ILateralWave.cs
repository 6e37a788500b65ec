/*
 * Operations on a group's lateral-wave data. Each one is limited by lower and upper scan-axis
 * bounds in millimetres, reports through an ITofdCalibrationReporter and returns a bool.
 */
using Minoza.Model;

namespace Minoza.BusinessCore
{
    public interface ILateralWave
    {
        /// <summary>
        /// Along with the bounds, takes a reference A-scan position on the scan axis in
        /// millimetres.
        /// </summary>
        bool SynchronizeLateralWave(GroupIdentifier groupId, 
                                    double refAScanPositionOnScanAxisInmm, 
                                    double lowerScanBoundaryInmm, 
                                    double upperScanBoundaryInmm, 
                                    ITofdCalibrationReporter reporter);
        bool RemoveLateralWave(GroupIdentifier groupId,
                               double refAScanPositionOnScanAxisInmm,
                               double lowerScanBoundaryInmm,
                               double upperScanBoundaryInmm,
                               ITofdCalibrationReporter reporter);
        /// <summary>
        /// The two reset operations take no reference A-scan position, only the group and the scan
        /// bounds.
        /// </summary>
        bool ResetToSynchronizedData(GroupIdentifier groupId,
                                     double lowerScanBoundaryInmm,
                                     double upperScanBoundaryInmm,
                           ITofdCalibrationReporter reporter);
        bool ResetToOriginalData(GroupIdentifier groupId,
                                 double lowerScanBoundaryInmm, 
								 double upperScanBoundaryInmm, 
                                 ITofdCalibrationReporter reporter);
    }
}
