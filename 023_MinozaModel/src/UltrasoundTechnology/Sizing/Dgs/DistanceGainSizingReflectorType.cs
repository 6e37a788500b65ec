namespace Minoza.Model.UltrasoundTechnology.Sizing.Dgs
{
    /// <summary>
    /// Type of distance gain sizing reflector type.
    /// </summary>
    public enum DistanceGainSizingReflectorType
    {
        /// <summary>
        /// Backwall reflector.
        /// </summary>
        Backwall,

        /// <summary>
        /// SDH reflector.
        /// </summary>
        SDH,

        /// <summary>
        /// FBH reflector.
        /// </summary>
        FBH,

        /// <summary>
        /// K1 reflector.
        /// </summary>
        K1,

        /// <summary> 
        /// K2 Calibration Standard.
        /// </summary>
        K2
    }
}
