using BaseUtil.Net.Value;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Specify total focusing method context.
    /// </summary>
    public interface ITotalFocusingMethodContext
    {
        /// <summary>
        ///     Gets the context ID.
        /// </summary>
        uint ID { get; }

        /// <summary>
        ///     Gets the scan offset [m].
        /// </summary>
        double ScanOffset { get; }

        /// <summary>
        ///     Gets the index offset [m].
        /// </summary>
        double IndexOffset { get; }

        /// <summary>
        ///     Gets the depth offset minimum.
        /// </summary>
        IObservableValue<double> DepthOffsetMinimum { get; }

        /// <summary>
        ///     Gets the depth offset maximum.
        /// </summary>
        IObservableValue<double> DepthOffsetMaximum { get; }

        /// <summary>
        ///     Gets the gain corrections.
        /// </summary>
        IReadOnlySizingCurve Tcg { get; }

        /// <summary>
        /// Extracts the context setup stored in this instance.
        /// </summary>
        TotalFocusingMethodContextSetup ExtractSetup();
    }
}
