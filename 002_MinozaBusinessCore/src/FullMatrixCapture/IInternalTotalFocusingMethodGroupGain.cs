namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Gain values that a total focusing method group extracts for programming acquisition; for
    /// internal use only.
    /// </summary>
    internal interface IInternalTotalFocusingMethodGroupGain
    {
        /// <summary>
        /// Extract acquisition gain to be programmed.
        /// </summary>
        double ExtractAcquisitionGain();

        /// <summary>
        /// Indicates if there is a reference gain. Used to check if the reference gain
        /// is not null or undefined when it is extracted and reused to determine the acquisition
        /// gain.
        /// </summary>
        bool ExtractHasReferenceGain();
    }
}
