using Minoza.BusinessCore.Conventional;

namespace Minoza.Model.Probe.Persistence.Conventional
{
    /// <summary>
    /// Conventional wedge repository.
    /// </summary>
    public interface IConventionalWedgeRepository : IProbeSource<ConventionalProbe>
    {
    }
}
