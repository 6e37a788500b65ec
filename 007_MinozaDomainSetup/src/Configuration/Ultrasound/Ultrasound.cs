namespace Minoza.Domain.Setup.Configuration.Ultrasound
{
    /// <summary>
    /// Holds one kind of ultrasound configuration; the kinds not used stay null.
    /// </summary>
    public class Ultrasound
    {
        public FullMatrixCaptureConfiguration fullMatrixCapture { get; set; }
        public TotalFocusingMethodConfiguration totalFocusingMethod { get; set; }
    }
}
