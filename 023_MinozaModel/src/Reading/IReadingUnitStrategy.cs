namespace Minoza.Model.Reading
{
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Contains services and properties to manage reading and unit presentation logic.
    /// </summary>
    public interface IReadingUnitStrategy
    {
        /// <summary>
        /// Gets the user's current unit system.
        /// </summary>
        IChoiceProperty<UnitType> Unit { get; }

        /// <summary>
        /// Convert the value in user unit system.
        /// </summary>
        /// <param name="value">Value to convert, actually in current unit system.</param>
        /// <returns>Converted value.</returns>
        float ConvertValueToCurrentUnitSystem(float value);
    }
}
