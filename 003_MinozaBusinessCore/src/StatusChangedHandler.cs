namespace Minoza.BusinessCore
{
    /// <summary>
    /// A delegate which defines the event handler signature for the event
    /// <see cref="IBusinessCore.SystemStatus"/>.
    /// </summary>
    /// <param name="businessCore">The business core whose system status was changed.</param>
    public delegate void StatusChangedHandler(IBusinessCore businessCore);
}
