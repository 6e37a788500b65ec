/*
 * Chooses whether gates are set along the sound path or in true depth.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum GateConfigurationType
    {
        SoundPath,
        TrueDepth
    }
}
