/*
 * Cursor movement choice between moving each cursor alone and moving them as a pair.
 */
namespace Minoza.Model.Data
{
    public enum CursorMovingMode
    {
        Individual,
        Paired
    }
}
