/*
 * One entry of the setup document's groups list; each technique's settings sit in their own
 * reference property, which stays null unless set.
 */
namespace Minoza.Domain.Setup.Group
{
    public class Group
    {
        public uint id { get; set; }
        public string name { get; set; }
        public Ut ut { get; set; }
        public PaUt paut { get; set; }
        public FullMatrixCapture fmc { get; set; }
        public PlaneWaveCapture planeWaveCapture { get; set; }
        public string usage { get; set; }
        public Dataset dataset { get; set; }
    }
}
