/*
 * Parameterless delegate for a notification that carries no data.
 */
namespace Minoza.BusinessCore.Calibration
{
    public delegate void LeavedEventHandler();
}
