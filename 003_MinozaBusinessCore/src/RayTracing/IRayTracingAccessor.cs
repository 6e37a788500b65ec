/*
 * Exposes ray-tracing results: a bounded leg count, observable lists of A-scan leg lines and of
 * focal points, and the beam spread as an observable value.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.RayTracing
{
    public interface IRayTracingAccessor
    {
        IBoundedValue<int> LegQuantity { get; }

        IObservableReadOnlyList<IReadOnlyList<IAScanLeg>> Lines { get; }

        IObservableReadOnlyList<VolumePosition> FocalPoints { get; }

        IObservableValue<IBeamSpread> BeamSpread { get; }
    }
}
