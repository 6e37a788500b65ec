using System;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// AScanWindow for <see cref="IContext"/>s.
    /// Only <see cref="IContext.ID"/> 0 modifications are applied to the UT machine.
    /// </summary>
    public interface IContextAscanWindow : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets the start of the range of values to record.
        /// </summary>
        INumericProperty<double> Start { get; }

        /// <summary>
        /// Gets the range of the A-scan, in microseconds.
        /// </summary>
        INumericProperty<double> Range { get; }

        #endregion
    }
}
