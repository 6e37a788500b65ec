namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Counterbore types.
    /// </summary>
    public enum CounterboreType
    {
        /// <summary>
        /// Keys of the counterbore dictionaries on IPlate and IPipe, one counterbore per corner.
        /// </summary>
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }
}
