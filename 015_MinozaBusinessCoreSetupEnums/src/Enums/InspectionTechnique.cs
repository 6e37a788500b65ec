/*
 * Names the inspection techniques: standard, time-of-flight diffraction or pitch-catch.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum InspectionTechnique
    {
        Standard,
        TimeOfFlightDiffraction,
        PitchCatch
    }
}
