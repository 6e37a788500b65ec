/*
 * Carries per-frame timing, render size and a surface pointer; D3D11's BeginRender and EndRender
 * receive it.
 */
using System;
using System.Windows;

namespace DxEngine.Direct3D
{
    public class DrawEventArgs : EventArgs
    {
        public TimeSpan TotalTime { get; set; }

        public TimeSpan DeltaTime { get; set; }

        public Size RenderSize { get; set; }

        public IntPtr Surface { get; set; }

        public DrawEventArgs()
        {
            TotalTime = TimeSpan.Zero;
        }
    }
}
