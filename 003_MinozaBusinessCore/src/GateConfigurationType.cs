/*
 * Two ways a gate can be configured: by sound path or by true depth.
 */
namespace Minoza.BusinessCore
{
    public enum GateConfigurationType
    {
        SoundPath,
        TrueDepth
    }
}
