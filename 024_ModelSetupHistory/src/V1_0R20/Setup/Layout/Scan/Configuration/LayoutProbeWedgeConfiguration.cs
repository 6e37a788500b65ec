/*
 * Declares a class with no fields, so an instance carries no data.
 */
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R20.Setup.Layout.Scan.Configuration
{
    public class LayoutProbeWedgeConfiguration
    {
    }
}
