using System;
using System.Runtime.InteropServices;

namespace DxEngine.Direct3D
{
    /// <summary>
    /// The Direct3D 9 side of the WPF surface: D3DImage needs a window to own its device, and the
    /// desktop window serves when the surface has no window of its own.
    /// </summary>
    public static class D3D9
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();
    }
}
