using System;

namespace Minoza.Model.Position
{
    /// <summary>
    /// IReadonlyPosition is a interface specification of a single probe configuration reading (readonly).
    /// </summary>
    public interface IReadonlyPosition
    {
        #region Events

        /// <summary>
        /// Event raised when the position is changed.
        /// </summary>
        event EventHandler<double> PositionChanged;
        #endregion

        #region Properties

        /// <summary>
        /// The value of the position.
        /// </summary>
        /// <remarks>This value is readonly.</remarks>
        double Value { get; }

        #endregion

    }
}
