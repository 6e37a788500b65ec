/*
 * Describes and combines the outcome of a delay-coefficient computation over a zone, and holds the
 * resulting coefficients. ComputationZoneStatus is an immutable status whose Combine merges
 * transmission and reception results with the precedence Invalid, then FullyInvalid, then
 * PartiallyInvalid, then Valid, and intersects two partial ranges. CalculatorCoefficients holds
 * either coefficients with a Valid status or no coefficients with an error status, and
 * TfmCalculator switches between these states with SetCoefficients and SetError. Its getters
 * return a one-element placeholder whenever no coefficients are held.
 */
using BaseUtil.Net.Unit;
using DelayCalculatorCLI;
using System;
using System.Linq;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    internal readonly struct ComputationZoneStatus : IComputationZoneStatus
    {
        /// <summary>
        /// Shared message for combined partially invalid and fully invalid results.
        /// </summary>
        public const string ZoneInvalidMessage = "Could not determine coefficients for requested zone.";

        public string ErrorMessage { get; }

        public Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType Type { get; }

        /// <summary>
        /// Set to a non-zero range only through the four-argument constructor; every other status
        /// carries 0 for both bounds.
        /// </summary>
        public BaseUtil.Net.Value.Data.NumericValueData<double> PartialZoneMinIndex { get; }

        public BaseUtil.Net.Value.Data.NumericValueData<double> PartialZoneMaxIndex { get; }

        /// <summary>
        /// Used for statuses without a range; both bounds become 0.
        /// </summary>
        public ComputationZoneStatus(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType type, string errorMessage)
            : this(type, errorMessage, 0, 0)
        {
        }

        /// <summary>
        /// Stores both bounds as millimetre values.
        /// </summary>
        public ComputationZoneStatus(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType type,
                                     string errorMessage, double partialZoneMinIndex, double partialZoneMaxIndex)
        {
            Type= type;
            ErrorMessage = errorMessage;
            PartialZoneMinIndex = new BaseUtil.Net.Value.Data.NumericValueData<double>(partialZoneMinIndex, 0.000001, UnitType.mm);
            PartialZoneMaxIndex = new BaseUtil.Net.Value.Data.NumericValueData<double>(partialZoneMaxIndex, 0.000001, UnitType.mm);
        }

        /// <summary>
        /// Order-sensitive: when both statuses are Invalid, or both are FullyInvalid, the first one
        /// is returned. A PartiallyInvalid status combined with Valid comes back unchanged, and an
        /// unknown type throws ArgumentOutOfRangeException.
        /// </summary>
        public static IComputationZoneStatus Combine(IComputationZoneStatus firstStatus, IComputationZoneStatus secondStatus)
        {
            switch (firstStatus.Type)
            {
                case Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Invalid:
                {
                    return firstStatus;
                }
                case Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.FullyInvalid:
                {
                    return secondStatus.Type == Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Invalid
                               ? secondStatus
                               : firstStatus;
                }
                case Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.PartiallyInvalid:
                {
                    switch (secondStatus.Type)
                    {
                        case Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Invalid:
                        case Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.FullyInvalid:
                        {
                            return secondStatus;
                        }
                        case Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.PartiallyInvalid:
                        {
                            return CombinePartiallyInvalid(firstStatus, secondStatus);
                        }
                        case Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Valid:
                        {
                            return firstStatus;
                        }
                        default:
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                    }
                }
                // Two Valid inputs return the shared ValidStatus rather than either argument.
                case Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Valid:
                {
                    return (secondStatus.Type == Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Valid)
                               ? ValidStatus
                               : secondStatus;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Intersects the two ranges: 10..40 and 20..50 give PartiallyInvalid 20..40, while 10..20
        /// and 20..30 leave no overlap (20 &gt;= 20) and give FullyInvalid.
        /// </summary>
        private static IComputationZoneStatus CombinePartiallyInvalid(IComputationZoneStatus firstStatus,
                                                                      IComputationZoneStatus secondStatus)
        {
            double partialZoneMinIndex = Math.Max(firstStatus.PartialZoneMinIndex.Value, secondStatus.PartialZoneMinIndex.Value);
            double partialZoneMaxIndex = Math.Min(firstStatus.PartialZoneMaxIndex.Value, secondStatus.PartialZoneMaxIndex.Value);

            if (partialZoneMinIndex >= partialZoneMaxIndex)
            {
                return new ComputationZoneStatus(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.FullyInvalid,
                                                 ZoneInvalidMessage);
            }

            return new ComputationZoneStatus(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.PartiallyInvalid,
                                             ZoneInvalidMessage, partialZoneMinIndex, partialZoneMaxIndex);
        }

        /// <summary>
        /// Shared Valid status with an empty message and zero bounds, used as the default and reset
        /// value.
        /// </summary>
        public static ComputationZoneStatus ValidStatus = new ComputationZoneStatus(Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Valid, "");
    }
    /// <summary>
    /// Result holder passed from TfmCalculator.CalculateCoefficientsTfmDelays to
    /// CalculateMinMaxDelaysFromCoefficients and to callers that read per-element coefficients.
    /// </summary>
    public class CalculatorCoefficients
    {
        /// <summary>
        /// Gets the coefficients from the delay calculation
        /// </summary>
        public IPairCoefficients PairCoefficients { get; private set; }

        /// <summary>
        /// Gets the result of the status for the calculation
        /// </summary>
        public IComputationZoneStatus Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatorCoefficients"/> class.
        /// </summary>
        public CalculatorCoefficients()
        {
            // A new instance reports Valid even though PairCoefficients stays null until
            // SetCoefficients is called.
            Status = ComputationZoneStatus.ValidStatus;
        }

        /// <summary>
        /// Gets the coefficients contained in receiver for the specified index scan and column ID
        /// </summary>
        /// <param name="receiver">Identifier of the receiver</param>
        /// <param name="columnIDForCoeff">Column identifier of the coefficients to be returned</param>
        /// <returns>The specified coefficients from the specified receiver</returns>
        public double[] GetCoefficientsForReceiver(uint receiver, uint columnIDForCoeff)
        {
            // Without coefficients, a one-element array holding 0 is returned instead of throwing.
            if (PairCoefficients == null)
                return new double[1];

            try
            {
                // The index scan is fixed at 0 and the receiver is narrowed to byte. An
                // ArgumentException from the lookup is rethrown with the receiver and column in
                // the message and the original as the inner exception.
                return PairCoefficients.GetCoefficients(TransmitReceiveMode.Reception, (byte)receiver, 0, columnIDForCoeff).ToArray();
            }
            catch (ArgumentException e)
            {
                string message = string.Format("Something wrong with the receiver {0}, indexScan 0, columnID: {1}", receiver, columnIDForCoeff);
                throw new ArgumentException(message, e);
            }
        }

        /// <summary>
        /// Gets the coefficients contained in pulser for the specified index scan and column ID
        /// </summary>
        /// <param name="pulser">Identifier of the pulser</param>
        /// <param name="columnIDForCoeff">Column identifier of the coefficients to be returned</param>
        /// <returns>The specified coefficients from the specified pulser</returns>
        public double[] GetCoefficientsForPulser(uint pulser, uint columnIDForCoeff)
        {
            if (PairCoefficients == null)
                return new double[1];

            try
            {
                // Same as the receiver lookup, but in transmission mode for the pulser.
                return PairCoefficients.GetCoefficients(TransmitReceiveMode.Transmission, (byte)pulser, 0, columnIDForCoeff).ToArray();
            }
            catch (ArgumentException e)
            {
                string message = string.Format("Something wrong with the pulser {0}, indexScan 0, columnID: {1}", pulser, columnIDForCoeff);
                throw new ArgumentException(message, e);
            }
        }

        /// <summary>
        /// Whether or not the coefficients are valid
        /// </summary>
        /// <returns>A boolean value representing if the coefficients are valid.</returns>
        public bool AreCoefficientsValid()
        {
            // Also true for a new instance that has no coefficients yet.
            return Status.Type == Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.ZoneStatusType.Valid;
        }

        /// <summary>
        /// Marks the calculation as erroneous
        /// </summary>
        /// <param name="status">The status describing the invalidation</param>
        internal void SetError(IComputationZoneStatus status)
        {
            // Clears the coefficients, so the getters return the placeholder and the min/max delay
            // calculation returns empty bounds.
            Status = status;
            PairCoefficients = null;
        }

        /// <summary>
        /// Sets the coefficients for this computation
        /// </summary>
        internal void SetCoefficients(IPairCoefficients pairCoefficients)
        {
            // Always resets the status to Valid, replacing any earlier error.
            PairCoefficients = pairCoefficients;
            Status = ComputationZoneStatus.ValidStatus;
        }
    }
}
