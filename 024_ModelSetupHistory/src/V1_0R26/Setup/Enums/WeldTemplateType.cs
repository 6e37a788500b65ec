/*
 * Weld template shapes V through Erw, explicitly numbered 0 to 6.
 */
namespace ModelSetupHistory.V1_0R26.Setup.Enums
{
    public enum WeldTemplateType

    {

        V = 0,

        DoubleV = 1,

        VOffset = 2,

        DoubleVOffset = 3,

        U = 4,

        J = 5,

        Erw = 6,
    }
}
