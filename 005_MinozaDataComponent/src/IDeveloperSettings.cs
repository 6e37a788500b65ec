/*
 * Declares the data source modes and a developer setting holding one settable flag.
 */
namespace Minoza.DataComponent
{
    public enum DataSourceMode
    {
        Unknown,
        Encoder,
        TimeScroll,
        TimeOverwrite
    }


    public interface IDeveloperSettings
    {
        bool SignalToleranceOverflow { get; set; }
    }
}
