/*
 * Wraps the business display's brightness as a numeric property in percent, built once from the
 * pool.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.PlatformAccess.Interface;

using BusinessDisplay = Minoza.BusinessCore.PlatformAccess.Interface.IDisplay;

namespace Minoza.Model.PlatformAccess;

internal class Display : IDisplay
{
    public INumericProperty<double> Brightness { get; }


    public Display(BusinessDisplay display)
    {
        // The builder is called without logging arguments and without SetReadonly, unlike the
        // Battery properties.
        Brightness = PropertyBuilderPool.Instance
                                        .GetNumericPropertyBuilderInstance<double>()
                                        .SetSourceValue(display.Brightness)
                                        .SetUnit(UnitType.Percent)
                                        .BuildResult();
    }
}
