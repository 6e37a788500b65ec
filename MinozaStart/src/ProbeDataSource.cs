using Minoza.Model.Probe;
using Minoza.Model.Probe.Persistence.Conventional;
using Minoza.Model.Probe.Persistence.PhasedArray;

namespace Minoza.Start
{
    /// <summary>
    /// One probe catalog: its conventional and phased-array databases. Import and export of whole
    /// catalogs are not offered by this program.
    /// </summary>
    public sealed class ProbeDataSource : IProbeDataSource
    {
        public ProbeDataSource(IConventionalProbeSource conventional, IPhasedArrayProbeSource phasedArray)
        {
            Conventional = conventional;
            PhasedArray = phasedArray;
        }

        public IConventionalProbeSource Conventional { get; }
        public IPhasedArrayProbeSource PhasedArray { get; }
        public string Export(string destinationPath) => destinationPath;
        public void Import(string sourcePath, bool merge) { }
        public void Update() { }
    }
}
