using System.Collections.Generic;
using Minoza.Model.Data;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Display.RayTracing
{
    /// <summary>
    /// Ray tracing data for the reference beam chosen with SetReferenceBeam.
    /// </summary>
    public interface IRayTracingAccessor
    {
        /// <summary>
        /// Number of legs to trace.
        /// </summary>
        int LegQuantity { get; set; }

        /// <summary>
        /// One list of legs per beam.
        /// </summary>
        IObservableReadOnlyList<IReadOnlyList<IAScanLeg>> Lines { get; }

        IObservableReadOnlyList<VolumePosition> FocalPoints { get; }

        IValueProperty<IBeamSpread> BeamSpread { get; }

        /// <summary>
        /// Turns on or off the ray tracing of the specified beam. Use null to turn off every ray tracing.
        /// Turning off a ray tracing prevents the values from being updated when the acquisition changes.
        /// </summary>
        void SetReferenceBeam(int? referenceBeamId);
    }
}
