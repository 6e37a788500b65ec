/*
 * Four specimen part shapes: plate, bar, pipe and curved plate.
 */
namespace Minoza.BusinessCore.Specimen
{
    public enum PartType
    {
        Plate,

        Bar,

        Pipe,

        CurvedPlate
    }
}
