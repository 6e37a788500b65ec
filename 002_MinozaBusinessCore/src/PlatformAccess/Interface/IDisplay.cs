namespace Minoza.BusinessCore.PlatformAccess.Interface
{
    using BaseUtil.Net.Value;
    using System;

    /// <summary>
    /// Display interface.
    /// </summary>
    public interface IDisplay
    {
        /// <summary>
        /// Gets the brightness.
        /// Age: internal refresh frequency towards CPU: 1s
        /// </summary>
        /// <value>The brightness.</value>
        IBoundedValue<Double> Brightness { get; }
    }
}
