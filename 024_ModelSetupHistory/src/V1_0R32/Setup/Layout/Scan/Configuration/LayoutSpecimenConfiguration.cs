/*
 * Declares an empty configuration class that carries no data at all.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration
{
    public class LayoutSpecimenConfiguration
    {
    }
}
