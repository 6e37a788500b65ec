/*
 * Ultrasonic wave mode: shear or longitudinal.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum WaveType
    {
        Shear,
        Longitudinal
    }
}
