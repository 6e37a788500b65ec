#nullable disable
namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so PulseEcho is 0 and Tandem is 1.
    /// Reordering changes the number behind each name.
    /// </summary>
    public enum TotalFocusingMethodInspectionTechnique
    {
        PulseEcho,
        Tandem
    }

    public enum TransceiverMode
    {
        PulseEcho,
        PitchCatch,
        ThroughTransmission
    }

    public enum WaveType
    {
        Shear,
        Longitudinal
    }

    public enum WeldSymmetry
    {
        Symmetric,
        StraightLeft,
        StraightRight
    }

    public enum WeldType
    {
        VShape,
        UShape
    }
}
