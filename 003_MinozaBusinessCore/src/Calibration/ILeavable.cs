namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// The sender is passed so that one handler can serve several providers.
    /// </summary>
    public delegate void LeavedEventHandler(ILeavable sender);

    /// <summary>
    /// Represents something that can hold information/state and is usually replaced by an other provider with a timing which can not be guaranteed
    /// This object provides the opportunity to do some cleaning before loosing its property.
    /// </summary>
    public interface ILeavable
    {
        /// <summary>
        /// Occurs when disappearing
        /// </summary>
        event LeavedEventHandler Leaved;

        /// <summary>
        /// Indicates that this provider is to be removed. 
        /// This should trigger the <see cref="ILeavable.Leaved"/> event
        /// </summary>
        void Leave();
    }
}
