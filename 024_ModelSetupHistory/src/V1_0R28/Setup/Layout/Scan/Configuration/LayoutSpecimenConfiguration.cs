/*
 * Declares a class with no members and therefore no stored configuration.
 */
namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration
{
    public class LayoutSpecimenConfiguration
    {
    }
}
