namespace Minoza.BusinessCore.Calibration
{
    using BaseUtil.Net.Value;
    using Minoza.BusinessCore.Data;
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using System.Collections.Generic;

    /// <summary>
    /// Incremental TCG calibration: each AddPoint call adds a measured point, and CurrentResult
    /// publishes the curves computed so far.
    /// </summary>
    public interface ITimeCorrectedGainCalibrationSubprocess
    {
        /// <summary>
        /// Gets the group targeted by this subprocess
        /// </summary>
        IPhasedArrayConventionalContextGroup TargetContextGroup { get; }

        /// <summary>
        /// Gets the current subprocess result
        /// </summary>
        IObservableValue<ITimeCorrectedGainCalibrationResult> CurrentResult { get; }

        /// <summary>
        /// Gets the reference amplitude
        /// </summary>
        IBoundedValue<double> ReferenceAmplitude { get; }

        /// <summary>
        /// Gets the group base gain used for the calibration
        /// </summary>
        IBoundedValue<double> BaseGain { get; }

        /// <summary>
        /// Gets the TCG start gain used for the calibration
        /// </summary>
        IBoundedValue<double> TCGGain { get; }

        /// <summary>
        /// Gets the interface suppression offset used for the calibration
        /// </summary>
        IBoundedValue<double> InterfaceSuppressionOffset { get; }

        /// <summary>
        /// Gets the interface suppression gain used for the calibration
        /// </summary>
        IBoundedValue<double> InterfaceSuppressionGain { get; }

        /// <summary>
        /// Add a Point to the TCG Curve
        /// </summary>
        /// <param name="positionEnvelop">Position envelope (distance or time)</param>
        /// <param name="amplitudeEnvelop">Amplitude envelope (positive or negative value)</param>
        /// <param name="insertIndex">index of the inserted point in envelope. If the point is discarded, this value is set to -1</param>
        /// <param name="contexts">Context to compute TCG on</param>
        /// <param name="absoluteICrossingInSeconds">Value expressing the first crossing level. If not provided, the first element of positionEnvelop is used for measurement</param>
        /// <returns>Status of operation</returns>
        TimeCorrectedGainAddPointStatus AddPoint(ICScanDataCollectionByContext positionEnvelop, ICScanDataCollectionByContext amplitudeEnvelop, out int insertIndex, IEnumerable<uint> contexts = null, double absoluteICrossingInSeconds = 0d);

        /// <summary>
        /// Change TCG curves
        /// </summary>
        /// <param name="curves">TCG curves for each context</param>
        void SetCurves(IReadOnlyDictionary<uint, IReadOnlySizingCurve> curves);
    }
}
