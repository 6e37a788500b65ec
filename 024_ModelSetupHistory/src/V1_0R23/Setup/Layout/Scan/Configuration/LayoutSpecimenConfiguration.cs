/*
 * Declares an empty specimen configuration class with no fields or behavior.
 */
namespace ModelSetupHistory.V1_0R23.Setup.Layout.Scan.Configuration
{
    public class LayoutSpecimenConfiguration
    {
    }
}
