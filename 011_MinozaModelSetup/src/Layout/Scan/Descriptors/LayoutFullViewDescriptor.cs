/*
 * Declares an empty class that carries no settings.
 */
namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutFullViewDescriptor
    {
    }
}
