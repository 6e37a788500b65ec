/*
 * Creates editable probe data from existing data or from a key, and immutable probe data from
 * existing data.
 */
namespace Minoza.Model.Probe
{
    public interface IProbeFactory
    {
        IProbeData CreateEditable(IProbeData other);
        IProbeData CreateEditable(ProbeKey probeKey);
        IProbeData CreateImmutable(IProbeData other);
    }
}
