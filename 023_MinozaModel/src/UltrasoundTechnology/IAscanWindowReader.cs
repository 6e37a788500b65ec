namespace Minoza.Model.UltrasoundTechnology
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Gives access to the A-Scan Window Start and Range
    /// </summary>
    public interface IAscanWindowReader
    {
        /// <summary>
        /// Gets a value indicating the start in ns of the A-Scan Window.
        /// </summary>
        INumericProperty<double> Start { get; }

        /// <summary>
        /// Gets a value indicating the A-Scan Window Range in ns.
        /// </summary>
        INumericProperty<double> Range { get; }
    }
}
