namespace Minoza.Domain.Setup.Specimen
{
    public class Coordinates
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
    }
}
