namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Description of sizing type.
    /// </summary>
    public enum CurveType
    {
        /// <summary>
        /// Polynomial.
        /// </summary>
        Polynomial,

        /// <summary>
        /// Straight.
        /// </summary>
        Straight
    }
}
