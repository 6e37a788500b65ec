namespace Minoza.BusinessCore.DigitalInput
{
    /// <summary>
    /// Trigger event type
    /// </summary>
    public enum TriggerEventType
    {
        /// <summary>
        /// Trigger on Rising-edge
        /// </summary>
        Rising = 0,

        /// <summary>
        /// Trigger on Falling-edge
        /// </summary>
        Falling = 1
    }
}
