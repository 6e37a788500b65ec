using System;

using BaseUtil.Net.Value;

using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.ValueValidation;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// This interface has been created specifically to reinforce the architecture of the Vision software, 
    /// by isolating the data acquisition mechanism from all UI concerns.
    /// This is not intended to be used in Data.
    /// </summary>
    public interface IAcquisitionSettings
    {
        /// <summary>
        /// Requested value only. Read AppliedRate for what acquisition actually uses, because a
        /// request can be clipped.
        /// </summary>
        double RequestedRate { get; set; }

        /// <summary>
        /// Limits used to clip RequestedRate before RequestedRateChanged is raised.
        /// </summary>
        double MinimumRequestedRate { get; }
        double MaximumRequestedRate { get; }

        AcquisitionRateType RateType { get; set; }

        IBoundedValue<double> AppliedRate { get; }

        IObservableValue<bool> InterleaveEnabled { get; }

        IBoundedValue<double> PulseRepetitionFrequency { get; }

        /// <summary>
        /// This can be used to be informed of a change on RequestedRate Value.
        /// 
        /// IMPORTANT: This means that the RequestedRate has been modified, but
        /// it may not have been applied. for example, you've changed this value from 10Hz to 20Hz,
        /// but it was clipped to 15Hz (10 &lt; clipped value &lt; 20), so the applied rate is 15Hz...
        /// In that case, this event would be raised.
        /// But, before raising the event, the value is always clipped to not be outside the limits.
        /// </summary>
        event Action RequestedRateChanged;

        /// <summary>
        /// Editor is created for the given state, so create a new one when the state changes.
        /// </summary>
        IAcquisitionSettingsEditor CreateAcquisitionSettingsEditor(State state);
    }
}
