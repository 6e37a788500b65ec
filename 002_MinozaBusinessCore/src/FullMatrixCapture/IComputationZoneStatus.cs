using BaseUtil.Net.Value.Data;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Specify the status of a computation zone
    /// </summary>
    public interface IComputationZoneStatus
    {
        /// <summary>
        ///     Gets the zone status type
        /// </summary>
        ZoneStatusType Type { get; }

        /// <summary>
        ///     Error message associated to the status type
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        ///     Gets minimum index of the adjusted zone
        /// </summary>
        NumericValueData<double> PartialZoneMinIndex { get; }

        /// <summary>
        ///     Gets maximum index of the adjusted zone
        /// </summary>
        NumericValueData<double> PartialZoneMaxIndex { get; }
    }
}
