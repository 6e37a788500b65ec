using System.Collections.Generic;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Display.RayTracing
{
    /// <summary>
    /// Legs and spread of a single beam.
    /// </summary>
    public interface IBeamRayTracing
    {
        /// <summary>
        /// A list of Ascans composing the beam ray tracing, from the transducer to the specimen's end. Never empty.
        /// </summary>
        IReadOnlyList<IAScanLeg> Lines { get; }
        /// <summary>
        /// Observable, so it can be replaced when the spread is recomputed.
        /// </summary>
        IValueProperty<IBeamSpread> BeamSpread { get; }
    }
}
