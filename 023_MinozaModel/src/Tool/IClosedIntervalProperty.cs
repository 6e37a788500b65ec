namespace Minoza.Model.Tool
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Defines the interface of a property with minimum and maximum.
    /// </summary>
    /// <typeparam name="T">Type contracted with IComparable.</typeparam>
    public interface IClosedIntervalProperty<T>
        where T : System.IComparable
    {
        /// <summary>
        /// Gets a value indicating the minimum value of the closed interval.
        /// </summary>
        INumericProperty<T> Minimum { get; }

        /// <summary>
        /// Gets a value indicating the maximum value of the closed interval.
        /// </summary>
        INumericProperty<T> Maximum { get; }
    }
}
