/*
 * Three direction modes: one bidirectional and two unidirectional variants.
 */
namespace Minoza.BusinessCore.Mechanical
{
    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity
    }
}
