/*
 * Weld shape options for a setup: VShape is 0 and UShape is 1.
 */
namespace BusinessSetupHistory.V1_0R22.Setup.Enums
{
    public enum WeldType { VShape, UShape }
}
