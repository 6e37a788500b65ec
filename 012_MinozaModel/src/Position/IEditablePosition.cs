namespace Minoza.Model.Position
{
    /// <summary>
    /// IEditablePosition is an interface specification of a single editable position.
    /// </summary>
    public interface IEditablePosition : IReadonlyPosition
    {
        /// <summary>
        /// This method allows to change the position value and raises the changed event.
        /// </summary>
        /// <param name="value"></param>
        void SetValueAndRaiseChangedEvent(double value);
    }
}
