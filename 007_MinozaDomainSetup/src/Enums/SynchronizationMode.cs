/*
 * Synchronization modes; here the zero default is None.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum SynchronizationMode
    {
        None,
        SourceGate,
        Gate
    }
}
