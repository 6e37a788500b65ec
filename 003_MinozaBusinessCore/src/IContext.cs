using System.Collections.Generic;

using BaseUtil.Net.Value;

using Minoza.BusinessCore.Calibration.Dgs;

using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// One firing context inside a group. Gates and curves apply per context.
    /// </summary>
    public interface IContext
    {
        /// <summary>
        /// Key of this context in IContextCollection.
        /// </summary>
        uint ID { get; }
        IReadOnlyList<IGate> Gates { get; }

        /// <summary>
        /// Beam delay is the time in time MTU between first element and emitter in delayed emission.
        /// A plane emission have no beam delay.
        /// </summary>
        IBoundedValue<double> BeamDelay { get; }

        /// <summary>
        /// Gain offset is the analog gain adjustment when an optimisation is performed.
        /// It is used in DP Beam Skew and TCG to keep the A-scan window level under control.
        /// </summary>
        IBoundedValue<double> GainOffset { get; }

        /// <summary>
        /// The sum gain is additional gain applied to increase signal amplitudes.This sum gain isn't a analog gain
        /// but is digitally added to the received signal after the capture.
        /// SumGain is in dB value
        /// </summary>
        IBoundedValue<double> SumGain { get; }

        /// <summary>
        /// The sum gain mode 'automode' is for programming gate value (by initial 120%) and .
        /// UserMode is for programming by the user
        /// </summary>
        IChoiceValue<SumGainMode> SumGainMode { get; }

        /// <summary>
        /// Gets the Time Corrected Gain curve. Ref flaw.
        /// </summary>
        IObservableValue<IReadOnlySizingCurve> TimeCorrectedGainCurve { get; }

        /// <summary>
        /// Gets the beam positioning of the focal law.
        /// </summary>
        /// <remarks>
        /// FMC - Avoid using in FMC technology, since it is the virtual probe plane orientation and not the actual ultrasound plane orientation (which can change with SOS editing)
        /// </remarks>
        IBeamPositioning BeamPositioning { get; }

        /// <summary>
        /// Read-only here. Window edits go through IAScanWindow.
        /// </summary>
        IAscanWindowReader AscanWindow { get; }
        /// <summary>
        /// Sizing curves for DAC and DGS. Check IsSizingCurveSynchronized before relying on
        /// amplitudes after gain changes.
        /// </summary>
        IReadOnlySizingCurve DistanceAmplitudeCorrection { get; }
        IReadOnlySizingCurve DistanceGainSizing { get; }
        /// <summary>
        /// DGS parameters for this context, fed by DistanceGainSizingInput.
        /// </summary>
        IDGSContextInfo DgsInfo { get; }

        /// <summary>
        /// Replaces the TCG curve, and observers of TimeCorrectedGainCurve are notified.
        /// </summary>
        void SetTimeCorrectedGainCurve(IReadOnlySizingCurve curve);

        /// <summary>
        /// Evaluates if the sizing curve data is synchronized with the current context gain. 
        /// </summary>
        /// <returns>True if the sizing curve is synchronized with the current context gain.</returns>
        bool IsSizingCurveSynchronized();
    }
}
