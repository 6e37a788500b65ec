/*
 * A WPF element that shows a D3D11 scene through a D3D11Image surface. The constructor points the
 * image's OnRender callback at DoRender and gives the scene TryInvalidateRenderer as its way to
 * ask for a new frame. Layout stores the arranged size, and UpdateSize turns it into the surface's
 * pixel size. Render then asks the image for a frame, which brings control back to DoRender.
 * DoRender builds timing arguments from a stopwatch and calls the scene's Reset when the surface
 * is new, then the scene's Render. Input overrides pass each event to the scene and then ask for a
 * redraw if the scene's refresh flags allow it.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SharpDX.Direct3D11;
using Microsoft.Wpf.Interop.DirectX;
using SharpDX;

namespace DxEngine.Direct3D
{
    public class RendererElement : FrameworkElement, IDisposable
    {
        /// <summary>
        /// The scene this element draws, and owns: Dispose disposes it.
        /// </summary>
        private D3D11 _scene;
        private D3D11Image _surface;
        /// <summary>
        /// Handle last given to DoRender, copied into each DrawEventArgs.Surface.
        /// </summary>
        private IntPtr _surfaceHandle;
        /// <summary>
        /// Last arranged size; ArrangeOverride compares against it so UpdateSize runs only when the
        /// size changes.
        /// </summary>
        private Size _finalSize;
        /// <summary>
        /// Dispatcher of the thread that built the element; TryInvalidateRenderer moves Render onto
        /// it.
        /// </summary>
        private readonly Dispatcher _uiDispatcher;
        private readonly Stopwatch _renderTimer;
        /// <summary>
        /// Previous frame's arguments; its TotalTime gives the next DeltaTime. It is null until the
        /// first frame.
        /// </summary>
        private DrawEventArgs _lastDrawEventArgs;
        private bool _isDisposed;

        /// <summary>
        /// There are no visual children; the picture is drawn in OnRender.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 0; }
        }

        public RendererElement(D3D11 scene)
        {
            _scene = scene;
            // Under SceneContainerElement this is the dispatcher of its worker STA thread, because
            // the element is constructed there.
            _uiDispatcher = Dispatcher.CurrentDispatcher;
            _renderTimer = new Stopwatch();

            _surface = new D3D11Image
                           {
                               OnRender = DoRender,
                               WindowOwner = D3D9.GetDesktopWindow()
                           };

            SnapsToDevicePixels = true;
            Focusable = true;

            // Lets the scene ask for a frame from any thread.
            _scene.InvalidateRenderer = TryInvalidateRenderer;
            Loaded += DXElement_Loaded;
        }

        public BitmapSource GetRenderTargetBitmap()
        {
            // The field is read once, so the null check and the use see the same value.
            D3D11 scene = _scene;
            if (scene == null)
                return null;

            var renderTarget = scene.RenderTarget;
            return DXSharing.GetBitmap(renderTarget);
        }

        public void Render()
        {
            if (_scene == null || _isDisposed)
                return;

            // The surface has no pixels until UpdateSize has sized it, so requests made before the
            // first real layout are dropped.
            if (_surface.PixelWidth == 0 || _surface.PixelHeight == 0)
                return;

            // The D3D11Image answers this by calling its OnRender callback, which is DoRender.
            _surface.RequestRender();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Repeat calls return at once. The flag is set first so the _isDisposed checks elsewhere
        /// stop work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            if (disposing)
            {
                // The scene is disposed together with the element, so a scene passed in must not
                // be reused afterwards.
                D3D.Disposer(ref _scene, null);
                D3D.Disposer(ref _surface, null);
                _surfaceHandle = IntPtr.Zero;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            base.ArrangeOverride(finalSize);

            // Arranging again at the same size leaves the surface alone.
            if (_finalSize == finalSize)
                return finalSize;

            _finalSize = finalSize;
            UpdateSize();
            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Fractional sizes round up, e.g. 300.2 becomes 301.
            var width = (int)Math.Ceiling(availableSize.Width);
            var height = (int)Math.Ceiling(availableSize.Height);

            // unconstrained measure
            if (width < 0 || height < 0)
                return Size.Empty;

            // The element claims all of the space it is offered.
            return new Size(width, height);
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (_isDisposed)
                return;

            // The surface is stretched over the full render size; this is how the Direct3D output
            // reaches the screen.
            dc.DrawImage(_surface, new Rect(RenderSize));
        }

        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            if (_scene == null || _isDisposed)
                return;

            _scene.OnMouseDown(this, e);

            // Redraws only when the scene has turned on refresh for mouse events.
            if (_scene.IsRefreshOnMouseEventActive == true)
                TryInvalidateRenderer();
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_scene == null || _isDisposed)
                return;

            _scene.OnMouseMove(this, e);

            if (_scene.IsRefreshOnMouseEventActive == true)
            { 
                // Moves redraw only while the left or right button is held or the scene asks for
                // it, so hovering alone does not render a frame on each move.
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed || e.RightButton == System.Windows.Input.MouseButtonState.Pressed || _scene.IsNeedToInvalidateRenderer)
                    TryInvalidateRenderer();
            }
        }

        protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            if (_scene == null || _isDisposed)
                return;

            _scene.OnMouseUp(this, e);

            if (_scene.IsRefreshOnMouseEventActive == true)
            TryInvalidateRenderer();
        }

        protected override void OnMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);

            if (_scene == null || _isDisposed)
                return;

            _scene.OnMouseWheel(this, e);

            if (_scene.IsRefreshOnMouseEventActive == true)
            TryInvalidateRenderer();
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            if (_scene == null || _isDisposed)
                return;

            _scene.OnMouseLeave(this, e);

            if (_scene.IsRefreshOnMouseEventActive == true)
            TryInvalidateRenderer();
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (_scene == null || _isDisposed)
                return;

            _scene.OnKeyDown(this, e);

            if (_scene.IsRefreshOnKeyEventActive == true)
            TryInvalidateRenderer();
        }

        protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (_scene == null || _isDisposed)
                return;

            _scene.OnKeyUp(this, e);

            if (_scene.IsRefreshOnKeyEventActive == true)
            TryInvalidateRenderer();
        }


        /// <summary>
        /// Called by the D3D11Image. When isNewSurface is true, the scene gets Reset with the same
        /// arguments before Render.
        /// </summary>
        private void DoRender(IntPtr surfaceHandle, bool isNewSurface)
        {
            if (_scene == null || _isDisposed)
                return;

            // The timer starts on the first frame, so TotalTime counts from there.
            if (_renderTimer.IsRunning == false)
                _renderTimer.Start();

            // The handle is stored before GetDrawEventArgs, which copies it into the arguments.
            _surfaceHandle = surfaceHandle;

            _lastDrawEventArgs = GetDrawEventArgs();
            if (isNewSurface == true)
                _scene.Reset(_lastDrawEventArgs);

            _scene.Render(_lastDrawEventArgs);
        }

        private void UpdateSize()
        {
            // Widths or heights of 1 or less are skipped. The casts truncate, so an arranged 640.7
            // x 480.2 becomes 640 x 480 pixels, and the call returns if the surface already has
            // that size.
            if (_finalSize.Width <= 1 || _finalSize.Height <= 1 ||
                (_surface.PixelWidth == (int)_finalSize.Width && _surface.PixelHeight == (int)_finalSize.Height))
                return;

            _surface.SetPixelSize((int)_finalSize.Width, (int)_finalSize.Height);
            // Asks for a frame at the new size; DoRender may then see a new surface.
            TryInvalidateRenderer();
        }

        private void TryInvalidateRenderer()
        {
            if (_isDisposed)
                return;

            // On the owning thread, Render runs at once; any other thread queues it at Render
            // priority.
            if (_uiDispatcher.CheckAccess())
            {
                Render();
                return;
            }

            _uiDispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                // Dispose may run between posting and running, so the flag is checked again.
                if (_isDisposed)
                    return;

                Render();
            }));
        }

        private DrawEventArgs GetDrawEventArgs()
        {
            // DeltaTime example: if the previous TotalTime was 1.000 s and the stopwatch now reads
            // 1.016 s, DeltaTime is 16 ms; on the first frame it is zero. RenderSize is
            // DesiredSize from measure, not the arranged size.
            return new DrawEventArgs
            {
                TotalTime = _renderTimer.Elapsed,
                DeltaTime = _lastDrawEventArgs == null ? TimeSpan.Zero : _renderTimer.Elapsed - _lastDrawEventArgs.TotalTime,
                RenderSize = DesiredSize,
                Surface = _surfaceHandle,
            };
        }

        #region Event Handlers

        /// <summary>
        /// Sizes the surface from the arranged size, then gives that size to the scene's OnLoaded.
        /// </summary>
        private void DXElement_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateSize();

            if (_scene == null)
                return;

            _scene.OnLoaded(_finalSize);
        }
        #endregion
    }
}
