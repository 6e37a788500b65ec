using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;

using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.Model.UltrasoundTechnology.Sizing;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Read and write IContext interface.
    /// </summary>
    public interface IContext
    {
        /// <summary>
        /// Occurs whenever the beam delay of a context changes.
        /// </summary>
        event Action BeamDelayChanged;

        /// <summary>
        /// Gets the identifier of this context.
        /// </summary>
        /// <remarks>
        /// This identifier is unique across one entire <see cref="IDevice"/>.
        /// This implies:
        /// * Each instance of <see cref="IContext"/> owned by one <see cref="IDevice"/> has an unique <see cref="ID"/>.
        /// * More than one <see cref="IContext"/> owned by more than one <see cref="IDevice"/> may share the same <see cref="ID"/>.
        /// </remarks>
        uint ID { get; }

        /// <summary>
        /// Gets the gates.
        /// </summary>
        IReadOnlyList<IGate> Gates { get; }

        /// <summary>
        /// Adjusted beam delay value of this context.
        /// </summary>
        double BeamDelay { get; set; }

        /// <summary>
        /// Adjusted beam delay minimum value.
        /// </summary>
        double BeamDelayMinimum { get; }

        /// <summary>
        /// Adjusted beam delay maximum value.
        /// </summary>
        double BeamDelayMaximum { get; }

        /// <summary>
        /// Gets the gain offset in dB.
        /// </summary>
        IBoundedValue<double> GainOffset { get; }

        /// <summary>
        /// Global gain value with offset.
        /// </summary>
        double SumGain { get; }

        /// <summary>
        /// Minimum value of SumGain.
        /// </summary>
        double SumGainMinimum { get; }

        /// <summary>
        /// Maximum value of SumGain.
        /// </summary>
        double SumGainMaximum { get; }

        /// <summary>
        /// Gets the sum gain mode.
        /// </summary>
        SumGainMode SumGainMode { get; }

        /// <summary>
        /// The current dac correction curve (curve from DAC + curve from TCG).
        /// </summary>
        IObservableValue<Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve> TimeCorrectedGainCurve { get; }

        /// <summary>
        /// Gets the <see cref="IBeamPositioning"/>.
        /// </summary>
        Minoza.BusinessCore.FocalLaws.IBeamPositioning BeamPositioning { get; }

        /// <summary>
        /// Gets the A-scan window settings.
        /// </summary>
        IAscanWindowReaderForContext AscanWindow { get; }

        /// <summary>
        /// Gets the DAC sizing curve.
        /// </summary>
        Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve DistanceAmplitudeCorrection { get; }

        /// <summary>
        /// Gets the DGS sizing curve.
        /// </summary>
        Model.UltrasoundTechnology.Sizing.IReadOnlySizingCurve DistanceGainSizing { get; }

        /// <summary>
        /// Gets the dgs info.
        /// This corresponds to the informations bundled from ZIP containing the s-exe calculation and the DGS isonification result
        /// </summary>
        IDGSContextInfo DgsInfo { get; }

        /// <summary>
        /// Sets the TimeCorrectedGainCurve with user selected curve from TCG calibration.
        /// </summary>
        /// <param name="curve">Updated user selected curve.</param>
        void SetTimeCorrectedGainCurve(IReadOnlySizingCurve curve);

        /// <summary>
        /// Compares the DATA points of both curves.
        /// </summary>
        /// <returns>True if the curves points includes same values for time and position.</returns>
        bool IsSizingCurveSynchronized();

        /// <summary>
        /// Raises beam delay changed.
        /// </summary>
        void RaiseBeamDelayChanged();
    }
}
