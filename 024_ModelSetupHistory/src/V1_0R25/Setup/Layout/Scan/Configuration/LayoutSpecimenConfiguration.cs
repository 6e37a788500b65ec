/*
 * Declares a specimen configuration type that holds no data.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Configuration
{
    public class LayoutSpecimenConfiguration
    {
    }
}
