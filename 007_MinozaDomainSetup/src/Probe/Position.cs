namespace Minoza.Domain.Setup.Probe
{
    /// <summary>
    /// Places a probe on one surface of one specimen by the ids it holds.
    /// </summary>
    public class Position
    {
        public uint specimenId { get; set; }
        public uint surfaceId { get; set; }
        public double skewAngle { get; set; }
        public double scanOffset { get; set; }
        public double indexOffset { get; set; }
    }
}
