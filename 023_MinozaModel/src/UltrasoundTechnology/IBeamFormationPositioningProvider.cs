using System.Collections.Generic;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Interface to access the beam formation positioning of contexts and gates in <see cref="IContextCollection" /> as a specialized
    /// <see cref="IContextGatePositioningProvider" />.
    /// </summary>
    public interface IBeamFormationPositioningProvider : IContextGatePositioningProvider
    {
        #region Properties

        /// <summary>
        /// Gets the horizontal <see cref="IAxis" />, in <see cref="UnitType" />.
        /// </summary>
        IAxis HorizontalAxis { get; }

        /// <summary>
        /// Gets the vertical <see cref="IAxis" />, in <see cref="UnitType" />.
        /// </summary>
        IAxis VerticalAxis { get; }

        /// <summary>
        /// Gets the horizontal <see cref="IAxis" />, in millimeters.
        /// </summary>
        IAxis HorizontalAxisInMetricUnit { get; }

        /// <summary>
        /// Gets the vertical <see cref="IAxis" />, in millimeters.
        /// </summary>
        IAxis VerticalAxisInMetricUnit { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the context positions.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <returns>All the positions as <see cref="TwoDimensionalSegment"/>s of the provided context, as a <see cref="IReadOnlyList{TwoDimensionalSegment}"/>.</returns>
        IReadOnlyList<TwoDimensionalSegment> GetContextPositions(int contextId);

        /// <summary>
        /// Gets a point and provides the contextId of the context having 
        /// its context position the closest to the point.
        /// </summary>
        /// <param name="pointRatio">
        /// The point to look at compared to the contexts.
        /// </param>
        int GetClosestContext(TwoDimensionalPoint pointRatio);
        #endregion
    }
}
