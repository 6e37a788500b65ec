/*
 * Read-only view of ray-tracing results: a bounded leg count, observable lists of A-scan leg lines
 * and focal points, and the observable beam spread.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data;
using VolumePosition = Minoza.BusinessCore.Data.VolumePosition;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Utils;
using Minoza.Model.Data;

namespace Minoza.BusinessCore.RayTracing
{
    public interface IRayTracingAccessor
    {
        /// <summary>
        /// Bounded quantity of leg in this map
        /// </summary>
        IBoundedValue<int> LegQuantity { get; }

        /// <summary>
        /// Each item holds its own list of legs.
        /// </summary>
        IObservableReadOnlyList<IReadOnlyList<IAScanLeg>> Lines { get; }

        IObservableReadOnlyList<VolumePosition> FocalPoints { get; }

        IObservableValue<IBeamSpread> BeamSpread { get; }
    }
}
