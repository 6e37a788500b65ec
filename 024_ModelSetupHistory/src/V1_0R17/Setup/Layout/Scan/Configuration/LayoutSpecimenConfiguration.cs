/*
 * Declares no members, so every instance carries no data.
 */
using ModelSetupHistory.V1_0R17.Setup.Enums;

namespace ModelSetupHistory.V1_0R17.Setup.Layout.Scan.Configuration
{
    public class LayoutSpecimenConfiguration
    {
    }
}
