namespace Minoza.Domain.Setup.Specimen
{
    /// <summary>
    /// One specimen of the setup; only the geometry matching its part type is set and the others stay null.
    /// </summary>
    public class Specimen
    {
        public uint id { get; set; }
        public PlateGeometry plateGeometry { get; set; }
        public PipeGeometry pipeGeometry { get; set; }
        public BarGeometry barGeometry { get; set; }
        public WeldGeometry weldGeometry { get; set; }
        public CustomOverlay2D customOverlay2D { get; set; }
    }
}
