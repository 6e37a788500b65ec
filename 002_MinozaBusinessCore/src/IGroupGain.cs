using BaseUtil.Net;
using BaseUtil.Net.Value;

using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Represents common features of the group gain from a context group.
    /// </summary>
    /// <remarks>
    /// The group gain is a gain profil shared between all the context of a group.
    /// The gain is spread between different part of the signal acquisition and reconstruction pipeline.
    /// </remarks>
    public interface IGroupGain
    {
        /// <summary>
        /// Gets the total gain of the context group.
        /// This corresponds to the sum of the offset, the AcqGain, the Soft Gain and the Reference Gain.
        /// </summary>
        IBoundedValue<double> TotalGain { get; }

        /// <summary>
        /// Gets the gain dispatched into the acquisition hardware.
        /// It contains the time corrected gain, the wedge correction and the conversion coefficient of reference.
        /// Mandatory gain for any acquisition.
        /// </summary>
        IBoundedValue<double> AcquisitionGain { get; }

        /// <summary>
        /// Gets soft gain.
        /// Normally all the gain should be inserted into the acquisition hardware. The soft gain corresponds to
        /// the remaining gain that will be afterward applied in software.
        /// </summary>
        IBoundedValue<double> SoftGain { get; }

        /// <summary>
        /// Gets the reference gain.
        /// Used to define one or multiple reference amplitudes.
        /// </summary>
        IBoundedValue<double> ReferenceGain { get; }

        /// <summary>
        /// Gets a value indicating whether true if a reference gain has been activated.
        /// </summary>
        IObservableValue<bool> HasAReferenceGain { get; }

        /// <summary>
        /// Gets the adjustment gain.
        /// Used for doing calibration measurement.
        /// </summary>
        IBoundedValue<double> AdjustmentGain { get; }

        /// <summary>
        /// Modifies the gain according to a defined TVG delta along with the time corrected gain.
        /// </summary>
        /// <param name="deltaVt">The delta Tvg.</param>
        void SetDeltaVt(double deltaVt);
    }
}
