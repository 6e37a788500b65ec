/*
 * Declares an empty static class for probe extension methods.
 */
namespace Minoza.Model.Probe
{
    public static class ProbeInterfaceExtensions
    {
    }
}
