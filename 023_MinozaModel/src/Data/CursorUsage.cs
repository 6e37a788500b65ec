/*
 * Roles a cursor can take: reference, measure or data.
 */
namespace Minoza.Model.Data
{
    public enum CursorUsage
    {
        Reference,
        Measure,
        Data,
    }
}
