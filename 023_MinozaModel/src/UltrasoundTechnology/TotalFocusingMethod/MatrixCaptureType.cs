namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// Defines the type of matrix capture to use for the selected TFM-UT group.
    /// </summary>
    public enum MatrixCaptureType
    {
        FullMatrixCapture,
        PlaneWaveImaging,
        /// <summary>
        /// Capability flags are offered for FMC and PWI only, so check any other capture type
        /// separately.
        /// </summary>
        CircularWaveImaging
    };
}
