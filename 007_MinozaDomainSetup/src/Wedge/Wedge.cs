namespace Minoza.Domain.Setup.Wedge
{
    public class Wedge
    {
        public uint id { get; set; }
        public string model { get; set; }
        public string serie { get; set; }
        public AngleBeamWedge angleBeamWedge { get; set; }
        public Position positioning { get; set; }
    }
}
