/*
 * Declares an empty layout configuration class that holds no data members.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration
{
    public class LayoutFormationConfiguration
    {
    }
}
