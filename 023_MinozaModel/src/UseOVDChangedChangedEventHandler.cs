/*
 * Parameterless delegate type for change notifications; handlers take no arguments and return
 * nothing.
 */
namespace Minoza.Model
{
    public delegate void UseOVDChangedChangedEventHandler();
}
