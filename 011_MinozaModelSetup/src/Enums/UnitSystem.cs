/*
 * Chooses metric units, the zero default, or imperial units.
 */
namespace Minoza.Model.Setup.Enums
{
    public enum UnitSystem
    {
        Metric = 0,
        Imperial = 1,
    }
}
