/* V1.0r34 has no formation setup. */
namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Has no members because this format version stores no formation settings.
    /// </summary>
    public class LayoutFormationConfiguration
    {
    }
}
