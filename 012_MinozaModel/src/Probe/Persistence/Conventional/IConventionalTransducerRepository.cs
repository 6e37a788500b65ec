using Minoza.BusinessCore.Conventional;

namespace Minoza.Model.Probe.Persistence.Conventional
{
    /// <summary>
    /// Conventional transducer repository.
    /// </summary>
    public interface IConventionalTransducerRepository : IProbeSource<ConventionalProbe>
    {
    }
}
