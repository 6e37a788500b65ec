/*
 * Chooses bidirectional counting or one of two unidirectional encoder modes.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity
    }
}
