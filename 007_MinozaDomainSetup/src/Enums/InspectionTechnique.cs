/*
 * Techniques for TotalFocusingMethodConfiguration; an unset field reads as ShearWaves.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum InspectionTechnique
    {
        ShearWaves,
        Tandem,
        PulseEcho,
        PitchCatch,
        Tofd
    }
}
