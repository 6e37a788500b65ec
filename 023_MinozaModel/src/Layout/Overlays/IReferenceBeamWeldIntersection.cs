/*
 * Exposes a visibility flag and an optional angle, with a Changed event.
 */
using System;

namespace Minoza.Model.Layout.Overlays
{
    public interface IReferenceBeamWeldIntersection
    {
        event Action Changed;

        Boolean IsVisible { get; }
        Nullable<double> Angle { get; }
    }
}
