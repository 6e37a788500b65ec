namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Types of TCG.
    /// </summary>
    public enum CurveFamilyType
    {
        /// <summary>
        /// ASME.
        /// </summary>
        ASME,

        /// <summary>
        /// JIS.
        /// </summary>
        JIS,

        /// <summary>
        /// Custom TCG.
        /// </summary>
        Custom,

        /// <summary>
        /// None that means not signal correction
        /// </summary>
        None
    }
}
