/*
 * Application-wide unit system and theme choices, plus a settable flag for the scan-plan
 * application.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Display
{
    public interface IApplicationDisplaySettings
    {
        IChoiceProperty<UnitSystem> CurrentUnitSystem { get; }

        IChoiceProperty<ThemeType> Theme { get; }

        bool IsScanPlanApp { get; set; }
    }
}
