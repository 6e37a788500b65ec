/*
 * Holds sectorial, linear and compound formations plus nullable probe ids; each formation is a
 * reference that may be left null.
 */
namespace Minoza.Domain.Setup.Group
{
    public class PaUtSpecialization
    {
        public Sectorial sectorialFormation { get; set; }
        public Linear linearFormation { get; set; }
        public Compound compoundFormation { get; set; }
        public uint? probeId { get; set; }
        public uint? pulserProbeId { get; set; }
        public uint? receiverProbeId { get; set; }
    }
}
