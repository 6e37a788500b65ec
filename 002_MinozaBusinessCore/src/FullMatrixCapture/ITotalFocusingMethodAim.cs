using BaseUtil.Net.Data;
using Minoza.Model.Data;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Gets the global amplitude of the context group at focal distances.
    /// </summary>
    public interface ITotalFocusingMethodAim
    {
        /// <summary>
        /// Raised when aim computation changed.
        /// </summary>
        event AimChanged AimChanged;

        /// <summary>
        ///     Gets the amplitude axis.
        /// </summary>
        IReadOnlyAxis AmplitudeAxis { get; }

        /// <summary>
        ///     Gets the scan axis.
        /// </summary>
        IReadOnlyAxis ScanAxis { get; }

        /// <summary>
        ///     Gets the index axis.
        /// </summary>
        IReadOnlyAxis IndexAxis { get; }

        /// <summary>
        ///     Gets the depth axis.
        /// </summary>
        IReadOnlyAxis DepthAxis { get; }

        /// <summary>
        ///     Gets the total point quantity.
        /// </summary>
        int TotalPointQuantity { get; }

        /// <summary>
        ///     Two dimensional array of amplitude [Index,Scan].
        /// </summary>
        double[,] Amplitudes { get; }

        /// <summary>
        ///     Two dimensional array of position [Index,Scan].
        /// </summary>
        VolumePosition[,] Positions { get; }

        /// <summary>
        ///     Gets the sensitivity index.
        /// </summary>
        double SensitivityIndex { get; }

        /// <summary>
        /// Indicates if a refresh is needed
        /// </summary>
        bool NeedToRefresh { get; set; }
    }
}
