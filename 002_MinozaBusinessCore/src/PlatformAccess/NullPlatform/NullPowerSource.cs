/*
 * Reports a power source whose values never change: no batteries, full combined charge, time to
 * empty at double.MaxValue, time to full at zero, normal charge and temperature levels, and power
 * from DC rather than from batteries. Every value is built once in the constructor from builders
 * taken from the shared pool.
 */
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Utilities;
using Minoza.Model.PlatformAccess;
using Minoza.BusinessCore.PlatformAccess.Interface;
using IPowerSource = Minoza.BusinessCore.PlatformAccess.Interface.IPowerSource;
using IBattery = Minoza.BusinessCore.PlatformAccess.Interface.IBattery;
using BatteryIdentifier = Minoza.BusinessCore.PlatformAccess.Interface.BatteryIdentifier;

namespace Minoza.BusinessCore.PlatformAccess.NullPlatform
{
    internal class NullPowerSource : IPowerSource
    {
        public IReadOnlyDictionary<BatteryIdentifier, IBattery> Batteries { get; }
        public IBoundedValue<double> CombinedChargeLevel { get; }
        public IObservableValue<EventLevel> ChargeEventLevel { get; }
        public IObservableValue<EventLevel> OperatingTemperatureEventLevel { get; }
        public IBoundedValue<double> TimeToEmpty { get; }
        public IBoundedValue<double> TimeToFull { get; }
        public IObservableValue<bool> IsPowerByBatteries { get; }
        public IObservableValue<bool> IsPowerByDc { get; }

        public NullPowerSource()
        {
            // The battery set is empty, so code that loops over Batteries finds none.
            Batteries = new Dictionary<BatteryIdentifier, IBattery>();

            // The same builder instance produces all three bounded values; each chain sets the
            // value, resolution and unit before calling BuildResult.
            var valueBuilder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>().Reset();
            CombinedChargeLevel = valueBuilder
                .SetValue(100.0)
                .SetFixedResolution(1.0)
                .SetUnitType(UnitType.Percent)
                .BuildResult();

            // Time to empty is set to double.MaxValue seconds, the largest value a double can
            // hold.
            TimeToEmpty = valueBuilder
                .SetValue(double.MaxValue)
                .SetFixedResolution(1.0)
                .SetUnitType(UnitType.Second)
                .BuildResult();

            // Zero seconds to full goes with the 100 percent charge above.
            TimeToFull = valueBuilder
                .SetValue(0)
                .SetFixedResolution(1.0)
                .SetUnitType(UnitType.Second)
                .BuildResult();

            var observableBuilder = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<EventLevel>();
            // Both event levels are Normal, and nothing here changes them, so no charge or
            // temperature warning is ever reported.
            ChargeEventLevel = observableBuilder
                .SetValue(EventLevel.Normal)
                .BuildResult();
            OperatingTemperatureEventLevel = observableBuilder
                .SetValue(EventLevel.Normal)
                .BuildResult();

            var boolBuilder = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>();
            // Battery power false and DC power true together describe a device running on external
            // power.
            IsPowerByBatteries = boolBuilder
                .SetValue(false)
                .BuildResult();

            IsPowerByDc = boolBuilder
                .SetValue(true)
                .BuildResult();
        }

    }
}
