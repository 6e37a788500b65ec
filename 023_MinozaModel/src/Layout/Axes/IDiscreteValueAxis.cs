namespace Minoza.Model.Layout.Axes
{
    using BaseUtil.Net.Data;
    using BaseUtil.Net.Value;

    using Minoza.Model.Data;

    /// <summary>
    /// View of IDiscreteAxis, which uses double numeric bounded values.
    /// </summary>
    public interface IDiscreteValueAxis : IDiscreteToRealConverter
    {
        /// <summary>
        /// Raised with the sender as argument when any bounded value below changes.
        /// </summary>
        event System.Action<object> Changed;

        IBoundedValue<double> Start { get; }

        IBoundedValue<double> Range { get; }

        IBoundedValue<double> End { get; }

        IBoundedValue<double> Resolution { get; }

        IBoundedValue<int> Count { get; }

        /// <summary>
        /// Gets the type of the axis.
        /// </summary>
        AxisType Type { get; }

        /// <summary>
        /// Gets a value indicating whether the axis is in-validly set, null resolution or start value > end value.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Tells whether the value falls on a resolution step of the axis.
        /// </summary>
        bool IsValueMatchResolution(double value);

        /// <summary>
        /// Tells whether the value lies within the axis bounds.
        /// </summary>
        bool IsValueInAxis(double value);
    }
}
