/*
 * Declares a provider of angle-corrected positions, with surface and depth axes, position
 * accessors for each context and context gate, a closest-context lookup and a formation-change
 * event.
 */
using System;
using BaseUtil.Net.Data;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore {
    public interface IAngleCorrectedBeamFormationPositioningProvider {
        event EventHandler FormationChanged;
        IReadOnlyAxis SurfaceAxis { get; }
        IReadOnlyAxis DepthAxis { get; }
        IPositionAccessor<AngleCorrectedPosition> GetContextPosition(int contextId);
        IPositionAccessor<AngleCorrectedPosition> GetContextGatePosition(int contextId, int gateId);
        int GetClosestContext(AngleCorrectedPosition point);
    }
}
