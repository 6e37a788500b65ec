/*
 * Lets callers set whether the setup has changed.
 */
namespace Minoza.Model.Display
{
    public interface IDebugDisplaySettings
    {
        void SetIsSetupChange(bool setupChanged);
    }
}
