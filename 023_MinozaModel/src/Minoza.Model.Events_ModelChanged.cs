namespace Minoza.Model
{
    /// <summary>
    /// Specifies the delegate to be called when the use NDE setting changes.
    /// </summary>
    public delegate void UseNdeChangedChangedEventHandler();
}
