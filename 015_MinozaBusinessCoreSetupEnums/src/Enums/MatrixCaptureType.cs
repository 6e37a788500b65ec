/*
 * Names the matrix capture types: full matrix, plane-wave and circular-wave imaging.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum MatrixCaptureType
    {
        FullMatrixCapture,
        PlaneWaveImaging,
        CircularWaveImaging
    }
}
