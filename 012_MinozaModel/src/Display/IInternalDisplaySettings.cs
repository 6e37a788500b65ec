/*
 * Display settings that add control over the displayed file name and a reset to the default setup.
 */
namespace Minoza.Model.Display
{
    public interface IInternalDisplaySettings : IDisplaySettings, IDebugDisplaySettings
    {
        IInternalFileName DisplayFileName { get; }

        void ResetToDefaultSetup();
    }
}
