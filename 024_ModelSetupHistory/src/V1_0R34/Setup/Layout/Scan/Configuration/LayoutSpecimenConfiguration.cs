/* V1.0r34 has no Laout Specimen setup. */
namespace ModelSetupHistory.V1_0R34.Setup.Layout.Scan.Configuration
{
    /// <summary>
    /// Has no members because this format version stores no specimen settings.
    /// </summary>
    public class LayoutSpecimenConfiguration
    {
    }
}
