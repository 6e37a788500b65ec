using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Specimen
{
    public class Surface
    {
        public uint id { get; set; }
        public SurfaceType name { get; set; }
    }
}
