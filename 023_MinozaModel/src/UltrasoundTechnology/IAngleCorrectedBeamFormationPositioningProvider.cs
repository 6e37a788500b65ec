using System;
using BaseUtil.Net.Data;
using Minoza.Model.Data;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Provides AngleCorrected positions for context and gates beam formations.
    /// </summary>
    public interface IAngleCorrectedBeamFormationPositioningProvider
    {
        #region Events

        /// <summary>
        /// Notifies when beam formation changed.
        /// </summary>
        event EventHandler FormationChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="Axis"/> used for surface values.
        /// </summary>
        IReadOnlyAxis SurfaceAxis { get; }

        /// <summary>
        /// Gets the <see cref="Axis"/> used for depth values.
        /// </summary>
        IReadOnlyAxis DepthAxis { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets context beam formation provided in <see cref="IPositionAccessor{TPosition}"/>.
        /// </summary>
        /// <param name="contextId">Context id</param>
        /// <returns><see cref="IPositionAccessor{AngleCorrectedPosition}"/> interface to access context beam formation points.</returns>
        IPositionAccessor<AngleCorrectedPosition> GetContextPosition(int contextId);

        /// <summary>
        /// Gets AngleCorrected gate positions provided in <see cref="IPositionAccessor{TPosition}"/>.
        /// </summary>
        /// <param name="contextId">Context id.</param>
        /// <param name="gateId">Gate id.</param>
        IPositionAccessor<AngleCorrectedPosition> GetContextGatePosition(int contextId, int gateId);

        /// <summary>
        /// Gets a point and provides the contextId of the context having its context position the
        /// closest to the point.
        /// </summary>
        /// <param name="point">
        /// The origin of the template.
        /// </param>
        int GetClosestContext(AngleCorrectedPosition point);
        #endregion
    }
}
