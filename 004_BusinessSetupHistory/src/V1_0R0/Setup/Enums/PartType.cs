/*
 * Three part shapes, Plate, Bar and Pipe, numbered zero to two.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    public enum PartType
    {
        Plate,
        Bar,
        Pipe
    }
}
