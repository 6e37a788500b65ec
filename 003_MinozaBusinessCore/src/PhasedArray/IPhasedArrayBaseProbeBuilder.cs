/*
 * Minimal probe builder contract: reset, initialize from a probe (optionally as editable), and
 * build a PhasedArrayProbe.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayBaseProbeBuilder
    {
        void Reset();

        void Initialize(IPhasedArrayProbe probe, bool isEditable = false);

        PhasedArrayProbe BuildResult();
    }
}
