namespace Minoza.BusinessCore.PlatformAccess.Interface
{
    using Minoza.Model.PlatformAccess;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Platform interface.
    /// </summary>
    public interface IPlatform
    {
        /// <summary>
        /// Gets the power source.
        /// </summary>
        /// <value>The power source.</value>
        IPowerSource PowerSource { get; }

        /// <summary>
        /// Gets the device temperature.
        /// </summary>
        /// <value>The device temperature.</value>
        IDeviceTemperature DeviceTemperature { get; }

        /// <summary>
        /// Gets the component informations.
        /// </summary>
        /// <value>The component informations.</value>
        IReadOnlyList<IComponentInfo> AboutComponents { get; }

        /// <summary>
        /// Restarts the device.
        /// </summary>
        /// <param name="delayInSecond">The delay in second.</param>
        void Reboot(double delayInSecond);

        /// <summary>
        /// Shuts down the device.
        /// </summary>
        /// <param name="delayInSecond">The delay in second.</param>
        void Shutdown(double delayInSecond);

        /// <summary>
        /// Gets the display.
        /// </summary>
        /// <value>
        /// The display.
        /// </value>
        IDisplay Display
        {
            get;
        }

        /// <summary>
        /// Event that occurs when a shut down sequence was requested.
        /// </summary>
        event EventHandler ShutDownRequestRaised;

        /// <summary>
        /// Event that occurs when the shut down process was triggered by a platform error.
        /// </summary>
        event EventHandler<PlatformErrorEventArgs> OnEmergencyShutDown;

        /// <summary>
        /// Drives the pause indicator directly and is separate from the pipeline pause state.
        /// </summary>
        void TurnOnPauseLed();
        void TurnOffPauseLed();
    }
}
