namespace Minoza.BusinessCore.Setup.Enums
{
    /// <summary>
    /// Polarity for a property.
    /// </summary>
    #region Enumeration : Polarity
    public enum Polarity
    {
        /// <summary>
        /// Unassigned values default to Normal, since it is zero.
        /// </summary>
        Normal,
        Inverse
    };
    #endregion
}
