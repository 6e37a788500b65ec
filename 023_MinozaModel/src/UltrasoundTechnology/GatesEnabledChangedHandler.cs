namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Encapsulate an event handler that calls back with gates ID & status.
    /// </summary>
    /// <param name="gateId">Gate Id which state changed.</param>
    /// <param name="isEnabled">True if this gate in now enabled, otherwise false.</param>
    public delegate void GatesEnabledChangedHandler(uint gateId, bool isEnabled);
}
