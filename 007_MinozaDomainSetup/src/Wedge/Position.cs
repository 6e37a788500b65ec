/*
 * Placement record holding specimen and surface ids, a skew angle, and offsets along the u and v
 * coordinates.
 */
namespace Minoza.Domain.Setup.Wedge
{
    public class Position
    {
        public uint specimenId { get; set; }
        public uint surfaceId { get; set; }
        public double skewAngle { get; set; }
        public double uCoordinateOffset { get; set; }
        public double vCoordinateOffset { get; set; }
    }
}
