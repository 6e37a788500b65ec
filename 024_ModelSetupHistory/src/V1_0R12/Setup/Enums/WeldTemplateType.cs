/*
 * Weld template shapes, numbered implicitly 0 to 6 in declaration order.
 */
namespace ModelSetupHistory.V1_0R12.Setup.Enums
{
    public enum WeldTemplateType
    {
        V,
        DoubleV,
        VOffset,
        DoubleVOffset,
        U,
        J,
        Erw,
    }
}
