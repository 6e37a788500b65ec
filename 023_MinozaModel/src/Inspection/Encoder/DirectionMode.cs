namespace Minoza.Model.Inspection.Encoder
{
    /// <summary>
    /// How the counts of an encoder are read along its axis; the members of the business setup.
    /// </summary>
    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity
    }
}
