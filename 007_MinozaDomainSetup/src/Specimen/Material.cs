namespace Minoza.Domain.Setup.Specimen
{
    public class Material
    {
        public string name { get; set; }
        public WaveInformation longitudinalWave { get; set; }
        public WaveInformation transversalVerticalWave { get; set; }
        public double density { get; set; }
    }
}
