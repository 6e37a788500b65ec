/*
 * Inspection technology: conventional, phased array, or full matrix capture ultrasound.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum Technology
    {
        ConventionalUltrasound,
        PhasedArrayUltrasound,
        FullMatrixCaptureUltrasound
    }
}
