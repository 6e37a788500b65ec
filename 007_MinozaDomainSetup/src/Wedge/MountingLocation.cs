namespace Minoza.Domain.Setup.Wedge
{
    public class MountingLocation
    {
        public uint id { get; set; }
        public double wedgeAngle { get; set; }
        public double primaryOffset { get; set; }
        public double secondaryOffset { get; set; }
        public double tertiaryOffset { get; set; }
        public double squintAngle { get; set; }
        public double roofAngle { get; set; }
    }
}
