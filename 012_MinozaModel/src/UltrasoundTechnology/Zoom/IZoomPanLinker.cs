/*
 * A zoom and pan that also groups other zoom and pan instances through Add, Remove and Clear.
 * IsEmpty reports whether it holds none.
 */
using System;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IZoomPanLinker : IZoomPan, IReadOnlyZoomPan, IEquatable<IReadOnlyZoomPan>, IDisposable
    {
        bool IsEmpty { get; }

        void Add(IZoomPan zoomPan);

        void Remove(IZoomPan zoomPan);

        void Clear();
    }
}
