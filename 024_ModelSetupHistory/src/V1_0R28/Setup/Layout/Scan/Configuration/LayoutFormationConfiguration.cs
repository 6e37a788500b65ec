/*
 * Declares a member-less class; its instances carry no configuration data.
 */
namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration
{
    public class LayoutFormationConfiguration
    {
    }
}
