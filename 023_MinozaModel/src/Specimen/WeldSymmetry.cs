namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Weld symmetries.
    /// </summary>
    public enum WeldSymmetry
    {
        /// <summary>
        /// Straight sides mean one bevel face is vertical, on the side named.
        /// </summary>
        Symmetric,
        StraightLeft,
        StraightRight
    }
}
