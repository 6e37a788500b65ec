namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Weld types.
    /// </summary>
    public enum WeldType
    {
        /// <summary>
        /// Weld shape family; the weld templates are a finer-grained choice.
        /// </summary>
        VShape,
        UShape
    }
}
