/*
 * Declares an empty class that carries no settings.
 */
namespace Minoza.Model.Setup.Layout.Scan.Configuration
{
    public class LayoutFormationConfiguration
    {
    }
}
