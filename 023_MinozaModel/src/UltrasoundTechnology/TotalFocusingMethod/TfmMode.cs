namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// Defines the TFM mode.
    /// </summary>
    public enum TfmMode
    {
        /// <summary>
        /// Use delay and sum multiplication in phase coherence computation.
        /// </summary>
        DelayAndSum,

        /// <summary>
        /// Use swap phase in phase coherence computation.
        /// </summary>
        Pci
    }
}
