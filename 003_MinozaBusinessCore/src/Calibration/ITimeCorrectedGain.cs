namespace Minoza.BusinessCore.Calibration
{
    using System.Collections.Generic;

    /// <summary>Interface for exposing TCG.</summary>
    public interface ITimeCorrectedGain
    {
        /// <summary>Gets the time corrected gain capabilities.</summary>
        /// <value>The caps.</value>
        IReadOnlyList<ITimeCorrectedGainCapabilities> Caps { get; }

        /// <summary>Creates a factory.</summary>
        /// <param name="caps">The caps.</param>
        /// <returns>An ITimeCorrectedGainFactory.</returns>
        ITimeCorrectedGainFactory CreateFactory(ITimeCorrectedGainCapabilities caps);
    }
}
