using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DxEngine.Utils;
using SharpDX;

namespace DxEngine.Direct3D
{
    /// <summary>
    /// Base of every scene: a frame is BeginRender, RenderScene, EndRender, and Reset is called
    /// whenever the target surface is new or has changed size. Input reaches the scene through the
    /// virtual handlers, which draw nothing by themselves.
    /// </summary>
    public abstract class D3D : IDisposable
    {
        /// <summary>
        /// Set by the host element; a scene calls it to ask for a redraw from any thread.
        /// </summary>
        public Action InvalidateRenderer { get; set; }

        /// <summary>
        /// When set, the host redraws after each mouse event (moves only while dragging or when
        /// IsNeedToInvalidateRenderer is set).
        /// </summary>
        public bool IsRefreshOnMouseEventActive { get; set; } = true;

        public bool IsRefreshOnKeyEventActive { get; set; } = true;

        /// <summary>
        /// Set by a scene during a mouse move to have that move redrawn.
        /// </summary>
        public bool IsNeedToInvalidateRenderer { get; set; }

        /// <summary>
        /// Set by SceneDebugger.CaptureFrame; the next Render is recorded and the flag cleared.
        /// </summary>
        public bool IsNeedToCaptureFrame { get; internal set; }

        /// <summary>
        /// Size in pixels of the surface given to the last Reset.
        /// </summary>
        public Vector2 RenderSize { get; protected set; }

        protected D3D()
        {
            SceneDebugger.Register(this);
        }

        /// <summary>
        /// Disposes the field's current value unless it is the new one, then stores the new one
        /// (null by default).
        /// </summary>
        public static void Disposer<T>(ref T field, T value = null) where T : class, IDisposable
        {
            if (!ReferenceEquals(field, value))
                field?.Dispose();
            field = value;
        }

        public abstract WriteableBitmap ToImage();

        /// <summary>
        /// Resets the scene on the surface and size carried by the arguments. Sizes are truncated
        /// to whole pixels.
        /// </summary>
        public void Reset(DrawEventArgs args)
        {
            RenderSize = new Vector2((int)args.RenderSize.Width, (int)args.RenderSize.Height);
            Reset(args.Surface, (int)args.RenderSize.Width, (int)args.RenderSize.Height);
        }

        public abstract void Reset(IntPtr surfaceHandle, int width, int height);

        public abstract void BeginRender(DrawEventArgs args);

        /// <summary>
        /// Draws the scene's content between BeginRender and EndRender. The base draws nothing.
        /// </summary>
        public virtual void RenderScene(DrawEventArgs args)
        {
        }

        public abstract void EndRender(DrawEventArgs args);

        /// <summary>
        /// Draws one frame. A frame asked for by SceneDebugger.CaptureFrame is recorded in the
        /// graphics debugger's log.
        /// </summary>
        public void Render(DrawEventArgs args)
        {
            var debugger = IsNeedToCaptureFrame ? SceneDebugger.VsGraphicsDebugger : null;
            IsNeedToCaptureFrame = false;

            debugger?.BeginCapture();
            try
            {
                BeginRender(args);
                RenderScene(args);
                EndRender(args);
            }
            finally
            {
                debugger?.EndCapture();
            }
        }

        #region Input

        public virtual void OnLoaded(Size size) { }
        public virtual void OnMouseDown(UIElement ui, MouseButtonEventArgs e) { }
        public virtual void OnMouseUp(UIElement ui, MouseButtonEventArgs e) { }
        public virtual void OnMouseMove(UIElement ui, MouseEventArgs e) { }
        public virtual void OnMouseWheel(UIElement ui, MouseWheelEventArgs e) { }
        public virtual void OnMouseLeave(UIElement ui, MouseEventArgs e) { }
        public virtual void OnKeyDown(UIElement ui, KeyEventArgs e) { }
        public virtual void OnKeyUp(UIElement ui, KeyEventArgs e) { }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                SceneDebugger.Unregister(this);
        }
    }
}
