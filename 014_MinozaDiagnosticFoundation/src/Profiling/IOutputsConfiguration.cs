/*
 * Output configuration that checks its own consistency through Validate.
 */
namespace Minoza.DiagnosticFoundation.Profiling
{
    public interface IOutputsConfiguration
    {
        void Validate();
    }
}
