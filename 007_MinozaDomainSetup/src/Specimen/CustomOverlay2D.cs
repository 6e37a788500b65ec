namespace Minoza.Domain.Setup.Specimen
{
    public class CustomOverlay2D
    {
        public string filename { get; set; }
        public string extension { get; set; }
        public string format { get; set; }
        public string path { get; set; }
        public Coordinates localScale { get; set; }
        public Coordinates localTranslation { get; set; }
        public Coordinates translation { get; set; }
        public double scale { get; set; }
        public double rotation { get; set; }
        public double width { get; set; }
        public double thickness { get; set; }
    }
}
