/*
 * Seven weld template shapes numbered 0 to 6 without gaps, and V is the default.
 */
namespace ModelSetupHistory.V1_0R20.Setup.Enums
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
