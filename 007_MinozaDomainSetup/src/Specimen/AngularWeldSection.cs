namespace Minoza.Domain.Setup.Specimen
{
    public class AngularWeldSection
    {
        public double angle { get; set; }
        public double height { get; set; }
    }
}
