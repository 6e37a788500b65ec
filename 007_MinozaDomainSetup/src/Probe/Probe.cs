namespace Minoza.Domain.Setup.Probe
{
    /// <summary>
    /// A probe carries one transducer kind (the others stay null) and either a wedge association or a fluid column.
    /// </summary>
    public class Probe
    {
        public uint id { get; set; }
        public string model { get; set; }
        public string serie { get; set; }
        public ConventionalRound conventionalRound { get; set; }
        public ConventionalRectangular conventionalRectangular { get; set; }
        public PhasedArrayLinear phasedArrayLinear { get; set; }
        public WedgeAssociation wedgeAssociation { get; set; }
        public FluidColumn fluidColumn { get; set; }
    }
}
