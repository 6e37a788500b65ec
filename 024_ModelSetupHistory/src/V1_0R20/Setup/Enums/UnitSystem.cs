/*
 * Metric or imperial units, and an unset value is Metric, at zero.
 */
namespace ModelSetupHistory.V1_0R20.Setup.Enums
{
    public enum UnitSystem

    {

        Metric = 0,

        Imperial = 1,
    }
}
