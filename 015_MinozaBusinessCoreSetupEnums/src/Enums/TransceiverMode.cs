/*
 * How transmit and receive are paired: pulse-echo, pitch-catch, or through-transmission.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum TransceiverMode
    {
        PulseEcho,
        PitchCatch,
        ThroughTransmission
    }
}
