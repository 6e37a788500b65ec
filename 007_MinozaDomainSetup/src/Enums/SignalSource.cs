/*
 * Signal source for TfmDescription; an unset field reads as Envelope.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum SignalSource
    {
        Envelope,
        Radiofrequency
    }
}
