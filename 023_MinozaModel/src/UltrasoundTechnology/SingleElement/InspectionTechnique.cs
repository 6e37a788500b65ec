namespace Minoza.Model.UltrasoundTechnology.SingleElement
{
    /// <summary>
    /// Represents the available techniques for conventional.
    /// </summary>
    public enum InspectionTechnique
    {
        /// <summary>
        /// Standard.
        /// </summary>
        Standard,

        /// <summary>
        /// Time of fly diffraction technique.
        /// </summary>
        Tofd,

        /// <summary>
        /// Pitch catch.
        /// </summary>
        PitchCatch
    }
}
