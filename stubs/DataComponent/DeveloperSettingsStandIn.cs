// Stands in for the developer settings of the maker's acquisition and processing engine
// (hardware): plain, the switch is only kept.
namespace Minoza.DataComponent
{
    public sealed class DeveloperSettingsStandIn : IDeveloperSettings
    {
        public bool SignalToleranceOverflow { get; set; }
    }
}
