/*
 * Holds the result of a coefficient computation: either a coefficient set with a valid status, or
 * an error status with no coefficients. The internal SetCoefficients and SetError keep these two
 * properties consistent. The public getters read the coefficients for one element from the stored
 * set, for reception or for transmission.
 */
using System;
using System.Linq;
using DelayCalculatorCLI;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    public class CalculatorCoefficients
    {
        public IPairCoefficients PairCoefficients { get; private set; }
        public IComputationZoneStatus Status { get; private set; }

        public CalculatorCoefficients()
        {
            Status = ComputationZoneStatus.ValidStatus;
        }

        public double[] GetReceptionCoefficients(uint receiver, uint columnIDForCoeff)
        {
            // When no coefficients are stored, as right after construction or after SetError, a
            // one-element zero array is returned instead of throwing.
            if (PairCoefficients == null)
                return new double[1];

            try
            {
                // The third argument is fixed at 0, which matches the "indexScan 0" in the error
                // text. An ArgumentException from the library is rethrown with the ids added, and
                // the original is kept as the inner exception.
                return PairCoefficients
                    .GetCoefficients(TransmitReceiveMode.Reception, (byte) receiver, 0, columnIDForCoeff)
                    .ToArray();
            }
            catch (ArgumentException ex)
            {
                throw new ArgumentException(
                    $"Something wrong with the receiver {receiver}, indexScan 0, columnID: {columnIDForCoeff}", ex);
            }
        }

        public double[] GetTransmissionCoefficients(uint firingId, uint columnIDForCoeff)
        {
            if (PairCoefficients == null)
                return new double[1];

            try
            {
                return PairCoefficients.GetCoefficients(TransmitReceiveMode.Transmission, (byte) firingId, 0, columnIDForCoeff)
                    .ToArray();
            }
            catch (ArgumentException ex)
            {
                throw new ArgumentException(
                    $"Something wrong with the firing id {firingId}, indexScan 0, columnID: {columnIDForCoeff}", ex);
            }
        }

        public bool AreCoefficientsValid()
        {
            // Only Valid counts here, so a PartiallyInvalid status also returns false.
            return Status.Type == ZoneStatusType.Valid;
        }
        
        internal void SetError(IComputationZoneStatus status)
        {
            Status = status;
            PairCoefficients = null;
        }
        
        internal void SetCoefficients(IPairCoefficients pairCoefficients)
        {
            PairCoefficients = pairCoefficients;
            Status = ComputationZoneStatus.ValidStatus;
        }
    }
}
