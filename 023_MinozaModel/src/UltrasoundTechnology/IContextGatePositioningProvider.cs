using System;
using System.Collections.Generic;
using Minoza.Model.Layout;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Provides the beam positioning of a <see cref="IContext"/> and its <see cref="IEvaluationGate"/>s.
    /// </summary>
    public interface IContextGatePositioningProvider
    {
        #region events

        /// <summary>
        /// Notify a change in the used formation.
        /// </summary>
        event EventHandler FormationChanged;
        #endregion

        #region Methods

        /// <summary>
        /// Gets a <see cref="IEvaluationGate"/> positions given its <see cref="IContext"/> and its gate ids in ratio.
        /// </summary>
        /// <param name="contextId">The context id.</param>
        /// <param name="gateId">The gate id.</param>
        /// <returns>All the positions as <see cref="TwoDimensionalSegment"/>s of the provided gate in a specific context, as a <see cref="IReadOnlyList{TwoDimensionalSegment}"/>.</returns>
        IReadOnlyList<TwoDimensionalSegment> GetContextGatePositions(int contextId, int gateId);
        #endregion
    }
}
