namespace Minoza.Model.Layout.Axes
{
    using BaseUtil.Net.Value.Presentation;

    using Minoza.Model.Data;

    /// <summary>
    /// Defines content of discrete axis, which operates with double numeric properties.
    /// </summary>
    public interface IDiscretePropertyAxis
    {
        /// <summary>
        /// Raised with the sender as argument after any of the axis properties below change.
        /// </summary>
        event System.Action<object> Changed;

        INumericProperty<double> Start { get; }

        INumericProperty<double> Range { get; }

        INumericProperty<double> End { get; }

        INumericProperty<double> Resolution { get; }

        /// <summary>
        /// Count is exposed next to Start, Range, End and Resolution; IsEmpty marks the case where
        /// these do not form a valid axis.
        /// </summary>
        INumericProperty<int> Count { get; }

        /// <summary>
        /// Gets the type of the axis.
        /// </summary>
        AxisType Type { get; }

        /// <summary>
        /// Gets a value indicating whether the axis is in-validly set, null resolution or start value > end value.
        /// </summary>
        bool IsEmpty { get; }
    }
}
