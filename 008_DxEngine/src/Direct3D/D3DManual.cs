using System;
using SharpDX;
using SharpDX.Windows;

namespace DxEngine.Direct3D
{
    /// <summary>
    /// A scene drawn into a window of its own rather than a WPF surface; the caller drives each
    /// frame by hand. RenderSize follows the window's client area.
    /// </summary>
    public abstract class D3DManual : D3D
    {
        private readonly RenderForm _window;

        protected D3DManual(RenderForm window)
        {
            _window = window ?? throw new ArgumentNullException(nameof(window));
            UpdateRenderSize(this, EventArgs.Empty);
            _window.ClientSizeChanged += UpdateRenderSize;
        }

        /// <summary>
        /// A window has no shared surface to reopen: the handle is ignored and the client area is
        /// given the size asked for.
        /// </summary>
        public override void Reset(IntPtr surfaceHandle, int width, int height)
        {
            _window.ClientSize = new System.Drawing.Size(width, height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _window.ClientSizeChanged -= UpdateRenderSize;
            base.Dispose(disposing);
        }

        private void UpdateRenderSize(object sender, EventArgs e)
        {
            RenderSize = new Vector2(_window.ClientSize.Width, _window.ClientSize.Height);
        }
    }
}
