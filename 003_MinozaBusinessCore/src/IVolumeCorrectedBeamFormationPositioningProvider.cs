namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Data;
    using Minoza.BusinessCore.Data;
    using Minoza.Model.Data;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provides volume corrected beam formation positioning for a UltrasoundPosition
    /// </summary>
    public interface IVolumeCorrectedBeamFormationPositioningProvider
    {
        /// <summary>
        /// Occurs when a context is added or removed or pipeline is reconfigured
        /// </summary>
        event EventHandler FormationChanged;

        /// <summary>
        /// Gets the VolumetricIndex Axis for the current UT FileOrigin axe
        /// </summary>
        IReadOnlyAxis VolumetricIndexAxis { get; }

        /// <summary>
        /// Gets the VolumetricDepth Axis for the current UT FileOrigin Axe
        /// </summary>
        IReadOnlyAxis VolumetricDepthAxis{ get; }

        /// <summary>
        /// Gets the VolumePositions of each gates in a context for the current context index and the current FileOrigin axe
        /// </summary>
        /// <param name="contextId">The context ID</param>
        /// <returns>The VolumePositions of each gates in a context for the current context index and the current FileOrigin axe.</returns>
        IReadOnlyList<IPositionAccessor<VolumePosition>> GetContextPositions(int contextId);

        /// <summary>
        /// Gets the Volume Position of the gate of a context for the current context index and the current FileOrigin axe
        /// </summary>
        /// <param name="contextId">The context index</param>
        /// <param name="gateId">The gate index</param>
        /// <returns>The Volume Position of the gate of a context for the current context index and the current FileOrigin axe</returns>
        IReadOnlyList<IPositionAccessor<VolumePosition>> GetContextGatePositions(int contextId, int gateId);

        /// <summary>
        /// Gets the index of the closest context to a given 3D point
        /// </summary>
        /// <param name="point">The origin point</param>
        /// <returns>The index of the closest context</returns>
        int GetClosestContext(VolumePosition point);
    }
}
