/*
 * Names the part shapes: plate, bar, pipe and curved plate.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum PartType
    {
        Plate,
        Bar,
        Pipe,
        CurvedPlate
    }
}
