namespace Minoza.BusinessCore.PlatformAccess.Interface
{
    using BaseUtil.Net.Value;
    using System;

    /// <summary>
    /// Device temperature interface to be implemented by Gateway.
    /// </summary>
    public interface IDeviceTemperature
    {
        /// <summary>
        /// Gets the device temperature.
        /// </summary>
        /// <value>The device temperature.</value>
        IBoundedValue<Double> DeviceTemperature { get; }

        /// <summary>
        /// Gets the device temperature event level.
        /// </summary>
        /// <value>The device temperature event level.</value>
        IObservableValue<EventLevel> DeviceTemperatureEventLevel { get; }
    }
}
