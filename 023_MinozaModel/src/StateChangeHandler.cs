/*
 * Takes no arguments, so a handler must read the new state elsewhere, such as from CurrentState.
 */
namespace Minoza.Model
{
    public delegate void StateChangeHandler();
}
