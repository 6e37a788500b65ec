/*
 * Layout shows either a single group or multiple groups.
 */
namespace Minoza.Model.Display
{
    public enum LayoutGroupMode
    {
        Single,
        Multiple
    }
}
