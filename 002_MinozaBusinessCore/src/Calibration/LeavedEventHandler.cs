namespace Minoza.BusinessCore.Calibration
{
    /// <summary>Handler raised when a calibration is left.</summary>
    public delegate void LeavedEventHandler();
}
