/*
 * Groups IZooms instances for one axis type behind a single LinkedZoomPan. It can add, remove or
 * clear them, and it can be disposed.
 */
using Minoza.Model.Data;
using System;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IAxisTypeZoomAndPanLinker : IDisposable
    {
        IZoomPan LinkedZoomPan { get; }

        void Add(IZooms zooms);

        void Remove(IZooms zooms);

        void Clear();
    }
}
