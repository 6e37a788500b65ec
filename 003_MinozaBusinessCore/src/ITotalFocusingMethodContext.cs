namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Interval;
    using BaseUtil.Net.Value;
    using Minoza.BusinessCore.Setup.TotalFocusingMethod;
    using Minoza.Model.UltrasoundTechnology.Sizing;

    /// <summary>
    /// One TFM context; ID is the key used in ITotalFocusingMethodContextCollection.
    /// </summary>
    public interface ITotalFocusingMethodContext
    {
        /// <summary>
        /// Gets the context identifier
        /// </summary>
        uint ID { get; }

        /// <summary>
        /// Gets the lateral offset
        /// </summary>
        IBoundedValue<double> ScanOffset { get; }

        /// <summary>
        /// Gets the index offset
        /// </summary>
        IBoundedValue<double> IndexOffset { get; }

        /// <summary>
        /// Gets the depth offset
        /// </summary>
        IClosedInterval<double> DepthOffsetInterval { get; }

        /// <summary>
        /// Gets the gain offset
        /// </summary>
        IBoundedValue<double> GainOffset { get; }

        /// <summary>
        /// Gets the sensitivity sizing curve
        /// </summary>
        IReadOnlySizingCurve Tcg { get; }

        /// <summary>
        /// Captures the context state in a setup object that can be saved and applied again later.
        /// </summary>
        TotalFocusingMethodContextSetup ExtractSetup();
    }
}
