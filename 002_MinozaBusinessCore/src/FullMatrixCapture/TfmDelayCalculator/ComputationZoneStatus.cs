/*
 * Describes whether a zone's coefficients could be computed, with an error text and, for partial
 * failures, the bounds of the usable zone in meters. Combine merges two statuses so that the more
 * severe one wins, in the order FatalError, TotallyInvalid, PartiallyInvalid, Valid. When both
 * statuses are partial, it intersects their bounds.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Data;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    internal readonly struct ComputationZoneStatus : IComputationZoneStatus
    {
        public string ErrorMessage { get; }
        public ZoneStatusType Type { get; }
        public NumericValueData<double> PartialZoneMinIndex { get; }
        public NumericValueData<double> PartialZoneMaxIndex { get; }

        /// <summary>
        /// Used for statuses without bounds; both bounds become 0.
        /// </summary>
        public ComputationZoneStatus(ZoneStatusType type, string errorMessage)
            : this(type, errorMessage, 0, 0)
        {
        }
        
        public ComputationZoneStatus(ZoneStatusType type,
            string errorMessage,
            double partialZoneMinIndex,
            double partialZoneMaxIndex)
        {
            Type = type;
            ErrorMessage = errorMessage;
            PartialZoneMinIndex = new NumericValueData<double>(partialZoneMinIndex, 1e-06, UnitType.Meter);
            PartialZoneMaxIndex = new NumericValueData<double>(partialZoneMaxIndex, 1e-06, UnitType.Meter);
        }

        public const string ZoneInvalidMessage = "Could not determine coefficients for requested zone.";
        /// <summary>
        /// Used by CalculatorCoefficients as its initial status and again after SetCoefficients.
        /// </summary>
        public static ComputationZoneStatus ValidStatus = new ComputationZoneStatus(ZoneStatusType.Valid, "");

        /// <summary>
        /// When both statuses have the same severity, the first one is returned. The exceptions are
        /// two partials, which are intersected, and two valids, which give ValidStatus. An enum
        /// value outside the four cases throws ArgumentOutOfRangeException.
        /// </summary>
        public static IComputationZoneStatus Combine(IComputationZoneStatus firstStatus, IComputationZoneStatus secondStatus)
        {
            switch (firstStatus.Type)
            {
                case ZoneStatusType.FatalError:
                    return firstStatus;
                case ZoneStatusType.TotallyInvalid:
                    return secondStatus.Type != ZoneStatusType.FatalError ? firstStatus : secondStatus;
                case ZoneStatusType.PartiallyInvalid:
                    switch (secondStatus.Type)
                    {
                        case ZoneStatusType.FatalError:
                        case ZoneStatusType.TotallyInvalid:
                            return secondStatus;
                        case ZoneStatusType.PartiallyInvalid:
                            return CombinePartiallyInvalid(firstStatus, secondStatus);
                        case ZoneStatusType.Valid:
                            return firstStatus;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                case ZoneStatusType.Valid:
                    return secondStatus.Type != ZoneStatusType.Valid ? secondStatus : ValidStatus;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static IComputationZoneStatus CombinePartiallyInvalid(
            IComputationZoneStatus firstStatus,
            IComputationZoneStatus secondStatus)
        {
            // Example: bounds 0.01 to 0.05 and 0.03 to 0.08 give 0.03 to 0.05, which stays
            // partial. Bounds 0.01 to 0.02 and 0.03 to 0.08 give a min of 0.03, which is at least
            // the max of 0.02, so the result is TotallyInvalid.
            var zoneMin = Math.Max(firstStatus.PartialZoneMinIndex.Value, secondStatus.PartialZoneMinIndex.Value);
            var zoneMax = Math.Min(firstStatus.PartialZoneMaxIndex.Value, secondStatus.PartialZoneMaxIndex.Value);
            // The result always carries ZoneInvalidMessage, whatever text the two inputs held.
            return zoneMin >= zoneMax
                ? new ComputationZoneStatus(ZoneStatusType.TotallyInvalid, ZoneInvalidMessage)
                : new ComputationZoneStatus(ZoneStatusType.PartiallyInvalid, ZoneInvalidMessage, zoneMin, zoneMax);
        }
    }
}
