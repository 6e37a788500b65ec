namespace Minoza.Model.Events
{
    /// <summary>
    /// Encapsulate an event handler that doesn't require arguments.
    /// </summary>
    public delegate void NoArgumentEventHandler();
}
