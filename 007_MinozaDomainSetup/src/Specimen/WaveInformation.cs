namespace Minoza.Domain.Setup.Specimen
{
    public class WaveInformation
    {
        public double nominalVelocity { get; set; }
        public double attenuationCoefficient { get; set; }
    }
}
