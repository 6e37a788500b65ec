namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// Defines the validity status of a TFM computation zone.
    /// </summary>
    public enum ZoneStatusType
    {
        /// <summary>
        /// The computation zone cannot be evaluated.
        /// </summary>
        FatalError,

        /// <summary>
        /// The whole computation zone is invalid.
        /// </summary>
        TotallyInvalid,

        /// <summary>
        /// Only a part of the computation zone is valid.
        /// </summary>
        PartiallyInvalid,

        /// <summary>
        /// The computation zone is valid.
        /// </summary>
        Valid
    }
}
