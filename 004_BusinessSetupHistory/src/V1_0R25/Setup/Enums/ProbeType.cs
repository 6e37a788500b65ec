/*
 * Probe kinds: Single is 0 and the default, Dual is 1.
 */
namespace BusinessSetupHistory.V1_0R25.Setup.Enums
{
    public enum ProbeType { Single, Dual }
}
