/*
 * Reports a device temperature that never changes: 25 degrees Celsius at a resolution of one
 * degree, with a normal event level. Both values are built once in the constructor from builders
 * taken from the shared pool, and nothing in the class changes them afterwards.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Utilities;
using Minoza.BusinessCore.PlatformAccess.Interface;

namespace Minoza.BusinessCore.PlatformAccess.NullPlatform
{
    internal class NullDeviceTemperature : IDeviceTemperature
    {
        public IBoundedValue<double> DeviceTemperature { get; }
        public IObservableValue<EventLevel> DeviceTemperatureEventLevel { get; }

        public NullDeviceTemperature()
        {
            var builder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>().Reset();
            DeviceTemperature = builder
                .SetValue(25.0)
                .SetFixedResolution(1.0)
                .SetUnitType(UnitType.Celsius)
                .BuildResult();

            var observable = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<EventLevel>();
            DeviceTemperatureEventLevel = observable
                .SetValue(EventLevel.Normal)
                .BuildResult();
        }
    }
}
