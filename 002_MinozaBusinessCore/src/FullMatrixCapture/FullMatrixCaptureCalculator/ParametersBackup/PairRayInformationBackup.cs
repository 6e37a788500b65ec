/*
 * Snapshots a pair's transmission and reception ray information as two RayInformationBackup
 * values. Pairs are compared by comparing both values, transmission first.
 */
using System;
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    internal readonly struct PairRayInformationBackup
    {
        public RayInformationBackup RayInfoInTransmission { get; }
        public RayInformationBackup RayInfoInReception { get; }

        public PairRayInformationBackup(DelayCalculatorCLI.PairRayInformation pairRayInfo)
        {
            // Each mode is fetched separately from the source pair and converted into its own
            // backup.
            RayInfoInTransmission = new RayInformationBackup(
                                        pairRayInfo.GetRayInformation(DelayCalculatorCLI.TransmitReceiveMode.Transmission));
            RayInfoInReception = new RayInformationBackup(
                pairRayInfo.GetRayInformation(DelayCalculatorCLI.TransmitReceiveMode.Reception));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PairRayInformationBackup otherObj))
            {
                return false;
            }

            // Delegates to RayInformationBackup.Equals, which compares its arrays element by
            // element.
            if (!RayInfoInTransmission.Equals(otherObj.RayInfoInTransmission))
            {
                return false;
            }

            if (!RayInfoInReception.Equals(otherObj.RayInfoInReception))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Adding the two hashes means that swapping transmission and reception gives the same
            // hash, while Equals still tells such pairs apart.
            return RayInfoInTransmission.GetHashCode() + RayInfoInReception.GetHashCode();
        }
    }
}
