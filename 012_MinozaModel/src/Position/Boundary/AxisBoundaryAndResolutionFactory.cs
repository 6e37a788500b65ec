using BaseUtil.Net.Data;
using Minoza.BusinessCore.FiniteStateMachine;

namespace Minoza.Model.Position.Boundary
{
    /// <summary>
    /// Factory to create BoundaryAndResolution for <see cref="PositionValue"/>
    /// </summary>
    internal sealed class AxisBoundaryAndResolutionFactory : IAxisBoundaryAndResolutionFactory
    {
        private readonly IBusinessStateMachine _stateMachine;
        private readonly IReadOnlyDiscreteAxis _mergedDataAreaAxis;

        /// <param name="mergedDataAreaAxis">Merged Data Aera Axis, contained in <see cref="IDataAreaManager"/></param>
        internal AxisBoundaryAndResolutionFactory(IBusinessStateMachine stateMachine, IReadOnlyDiscreteAxis mergedDataAreaAxis)
        {
            _stateMachine = stateMachine;
            _mergedDataAreaAxis = mergedDataAreaAxis;
        }

        /// <summary>
        /// Create <see cref="IAxisBoundaryAndResolution"/> for the Scan Axis.
        /// </summary>
        public IAxisBoundaryAndResolution CreateForScanAxis()
        {
            // Each call returns a new instance with its own subscriptions, so the caller owns it
            // and must dispose it.
            return new DataAreaBoundaryAndResolution(_stateMachine, _mergedDataAreaAxis);
        }
    }
}
