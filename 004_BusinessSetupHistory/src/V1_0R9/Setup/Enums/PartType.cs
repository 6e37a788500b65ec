/*
 * Part shapes, numbered 0 to 2: Plate, Bar, Pipe.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R9.Setup.Enums
{
    public enum PartType
    {
        Plate,
        Bar,
        Pipe
    }
}
