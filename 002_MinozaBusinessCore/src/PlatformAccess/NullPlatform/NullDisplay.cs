/*
 * Reports a display whose brightness is fixed at 100 percent in one-percent steps, built once from
 * a pooled builder and never changed by this class.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Utilities;
using Minoza.BusinessCore.PlatformAccess.Interface;

namespace Minoza.BusinessCore.PlatformAccess.NullPlatform
{
    internal class NullDisplay : IDisplay
    {
        public IBoundedValue<double> Brightness { get; }

        public NullDisplay()
        {
            var builder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>().Reset();
            Brightness = builder
                .SetValue(100.0)
                .SetFixedResolution(1.0)
                .SetUnitType(UnitType.Percent)
                .BuildResult();

        }
    }
}
