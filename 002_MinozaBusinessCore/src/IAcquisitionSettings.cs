using System;

using BaseUtil.Net.Value;

using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Represents the acquisition settings.
    /// </summary>
    public interface IAcquisitionSettings
    {
        /// <summary>
        /// Gets and sets the requested rate to acquire data at in Hertz.
        /// </summary>
        double RequestedRate { get; set; }

        /// <summary>
        /// Gets the minimum allowed to request in Hertz based on all the active groups.
        /// </summary>
        double MinimumRequestedRate { get; }

        /// <summary>
        /// Gets the maximum allowed to request in Hertz based on all the active groups.
        /// </summary>
        double MaximumRequestedRate { get; }

        /// <summary>
        /// Gets the maximum throughput in Hertz based on all the active groups.
        /// </summary>
        uint MaxThroughput { get; }

        /// <summary>
        ///Gets and sets the type of acquisition rate.
        /// </summary>
        AcquisitionRateType RateType { get; set; }

        /// <summary>
        /// Gets the rate that is currently applied to the acquisition hardware in Hertz.
        /// </summary>
        IBoundedValue<double> AppliedRate { get; }

        /// <summary>
        /// Activates or deactivates interleave for synchronous formations.
        /// </summary>
        IObservableValue<bool> InterleaveEnabled { get; }

        /// <summary>
        /// Gets the Pulse-Repetition-Frequency actually used by the whole acquisition system, i.e. during scanning.
        /// </summary>
        IBoundedValue<double> PulseRepetitionFrequency { get; }

        /// <summary>
        /// Raised when the requested rate changed.
        /// </summary>
        event System.Action RequestedRateChanged;

        /// <summary>
        /// Creates an <see cref="IAcquisitionSettingsEditor"/>.
        /// </summary>
        /// <param name="state">The <see cref="State"/> to check the validity of the changes with.</param>
        /// <returns>The <see cref="IAcquisitionSettingsEditor"/>.</returns>
        IAcquisitionSettingsEditor CreateAcquisitionSettingsEditor(State state);
    }
}
