namespace Minoza.Model.Version
{
    /// <summary>
    /// Application software types.
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>
        /// Not specified or unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Sotware to be loaded on on an MXu hardware.
        /// </summary>
        MXU,

        /// <summary>
        /// Sotware to be loaded on on a computer that runs standalone. This software is used to review data.
        /// </summary>
        OmniPC,

        /// <summary>
        /// Sotware to be loaded on a computer that runs standalone. This application is reserved for scan plan.
        /// </summary>
        ScanPlanApp,

    }
}
