/*
 * Ultrasound technology kind, explicitly int-backed and numbered 0 to 2 in order.
 */
namespace BusinessSetupHistory.V1_0R24.Setup.Enums
{
    public enum Technology : int
    {
    	ConventionalUltrasound,
    	PhasedArrayUltrasound,
    	FullMatrixCaptureUltrasound
    }
}
