namespace Minoza.Domain.Setup.Specimen
{
    public class WeldSection
    {
        public double width { get; set; }
        public double height { get; set; }
    }
}
