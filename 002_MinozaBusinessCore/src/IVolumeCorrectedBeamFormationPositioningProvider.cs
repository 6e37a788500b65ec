using System.Collections.Generic;
using BaseUtil.Net.Data;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data;
using VolumePosition = Minoza.BusinessCore.Data.VolumePosition;
using Minoza.Model.Data;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// This provider implementation supports the correction of volumetric index and depth positions dependent on BF index and depth positions.
    /// </summary>
    public interface IVolumeCorrectedBeamFormationPositioningProvider
    {
        /// <summary>
        /// Formation changed event.
        /// </summary>
        event System.EventHandler FormationChanged;

        /// <summary>
        /// The volumetric index axis.
        /// </summary>
        IReadOnlyAxis VolumetricIndexAxis { get; }

        /// <summary>
        /// The volumetric depth axis.
        /// </summary>
        IReadOnlyAxis VolumetricDepthAxis { get; }

        /// <summary>
        /// Gets the context positions.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <returns>Position represented by a IReadOnlyList.</returns>
        IReadOnlyList<IPositionAccessor<VolumePosition>> GetContextPositions(int contextId);

        /// <summary>
        /// Gets the positions of the context gate.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="gateId">The gate id.</param>
        /// <returns>A list of volume positions.</returns>
        IReadOnlyList<IPositionAccessor<VolumePosition>> GetContextGatePositions(int contextId, int gateId);

        /// <summary>
        /// Gets the closest context from the point passed as a parameter.
        /// </summary>
        /// <param name="point">The point to get the context from.</param>
        /// <returns>The closest context from the point passed as a parameter.</returns>
        int GetClosestContext(VolumePosition point);
    }
}
