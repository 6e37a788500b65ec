/*
 * Choice of manual or automatic updating; Manual is value 0 and so the default.
 */
namespace Minoza.Model
{
    public enum UpdateMode
    {
        Manual,
        Automatic,
    }
}
