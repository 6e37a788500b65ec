using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool
{
    /// <summary>
    /// A presentation property that represents a numerical value. Its
    /// value can be set larger than its <see cref="IReadOnlyValueProperty{T}.Maximum"/>
    /// or smaller than its <see cref="IReadOnlyValueProperty{T}.Minimum"/>.
    /// It can also have a number of <see cref="DecimalDigits"/> for its
    /// displayed value, and user-controled <see cref="Unit"/>.
    /// </summary>
    /// <typeparam name="T">The type of the numerical value.</typeparam>
    public interface ISkinnyNumericProperty<T> : IValueProperty<T>
        where T : System.IComparable
    {
        /// <summary>
        /// The number of decimal digits to display.
        /// </summary>
        int DecimalDigits { get; }

        /// <summary>
        /// The user-choosen unit.
        /// </summary>
        BaseUtil.Net.Unit.UnitType Unit { get; set; }
    }
}
