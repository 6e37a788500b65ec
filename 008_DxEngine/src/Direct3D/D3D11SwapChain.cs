/*
 * Owns a Direct3D 11 device and a windowed swap chain for a render form, and keeps a render target
 * view of the back buffer bound as the output target. The constructor creates the device, builds
 * the swap chain from the adapter's own factory and calls Resize, which must run again whenever
 * the window's client size changes. A frame runs BeginRender, the drawing, EndRender to flush
 * queued commands and Present to show the back buffer, and ToImage reads that buffer. Public
 * resource properties pass through Prepared, which calls GetOrThrow on the device first.
 */
using System.Windows.Media.Imaging;
using DxEngine.Utils;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using SharpDX.Windows;
using Device = SharpDX.Direct3D11.Device;
using Device1 = SharpDX.Direct3D11.Device1;
using DeviceContext = SharpDX.Direct3D11.DeviceContext;
using Format = SharpDX.DXGI.Format;
using Resource = SharpDX.Direct3D11.Resource;

namespace DxEngine.Direct3D
{
    public class D3D11SwapChain : D3DManual
    {
        private Device _defaultDevice;
        private Device1 _d3DDevice;
        private readonly RenderForm _window;
        private SwapChain _swapChain;
        private Texture2D _renderTarget;
        private RenderTargetView _renderTargetView;
        private Texture2D _depthStencil;
        private DepthStencilView _depthStencilView;

        public Device1 D3DDevice => _d3DDevice.GetOrThrow();
        public Texture2D RenderTarget => Prepared(ref _renderTarget);
        public RenderTargetView RenderTargetView => Prepared(ref _renderTargetView);
        public Texture2D DepthStencil => Prepared(ref _depthStencil);
        public DepthStencilView DepthStencilView => Prepared(ref _depthStencilView);

        public bool IsDisposed => _defaultDevice == null;

        /// <summary>
        /// Creates the device (with the Direct3D debug layer when isDebugActive is set) and a
        /// one-buffer RGBA swap chain over the window's client area, then binds its back buffer.
        /// No depth buffer is made: BeginRender skips the depth clear without one.
        /// </summary>
        public D3D11SwapChain(RenderForm window, bool isDebugActive) : base(window)
        {
            _window = window;
            // BgraSupport lets BGRA consumers such as Direct2D share the device; the debug flag is
            // added only on request.
            var flags = DeviceCreationFlags.BgraSupport | (isDebugActive ? DeviceCreationFlags.Debug : DeviceCreationFlags.None);
            _defaultDevice = DeviceUtil.Create11(flags, FeatureLevel.Level_9_1);
            _d3DDevice = _defaultDevice.QueryInterface<Device1>();

            var description = new SwapChainDescription
            {
                BufferCount = 1,
                ModeDescription = new ModeDescription(window.ClientSize.Width, window.ClientSize.Height, new Rational(60, 1), Format.R8G8B8A8_UNorm),
                IsWindowed = true,
                OutputHandle = window.Handle,
                SampleDescription = new SampleDescription(1, 0),
                SwapEffect = SwapEffect.Discard,
                Usage = Usage.RenderTargetOutput,
                Flags = SwapChainFlags.AllowModeSwitch
            };

            // The swap chain must come from the factory that made the device's adapter.
            using (var dxgiDevice = _d3DDevice.QueryInterface<SharpDX.DXGI.Device>())
            using (var adapter = dxgiDevice.Adapter)
            using (var factory = adapter.GetParent<Factory>())
            {
                _swapChain = new SwapChain(factory, _d3DDevice, description);
            }

            Resize();
        }

        /// <summary>
        /// Reads the back buffer, so it shows the frame drawn since the last Present.
        /// </summary>
        public override WriteableBitmap ToImage()
        {
            // This call only runs the device check; its return value is not used.
            _d3DDevice.GetOrThrow();
            using (var backBuffer = _swapChain.GetBackBuffer<Texture2D>(0))
            {
                return DXSharing.GetBitmap(backBuffer);
            }
        }

        public override void BeginRender(DrawEventArgs args)
        {
            _d3DDevice.GetOrThrow();
            if (DepthStencilView != null)
            {
                // Depth is cleared to 1, the far end of the 0 to 1 range set by Resize, while the
                // stencil flag is not passed, so stencil values are left as they are.
                _d3DDevice.ImmediateContext.ClearDepthStencilView(DepthStencilView, DepthStencilClearFlags.Depth, 1, 0);
            }
        }

        public override void EndRender(DrawEventArgs args)
        {
            // Flush sends queued commands to the GPU but does not wait for them to finish.
            _d3DDevice.ImmediateContext.Flush();
        }

        public void Present()
        {
            // A sync interval of 0 presents at once instead of waiting for a vertical blank.
            _swapChain.Present(0, PresentFlags.None);
        }

        public void Resize()
        {
            // DXGI cannot resize buffers while views of them still exist, so the old view is
            // released first.
            Disposer(ref _renderTargetView);
            // The buffer count, RGBA format and mode-switch flag match the creation settings, so
            // only the size changes, to the current client area.
            _swapChain.ResizeBuffers(1, _window.ClientSize.Width, _window.ClientSize.Height, Format.R8G8B8A8_UNorm, SwapChainFlags.AllowModeSwitch);
            _renderTarget = _swapChain.GetBackBuffer<Texture2D>(0);
            _renderTargetView = new RenderTargetView(_d3DDevice, _renderTarget);
            // The view keeps its own reference to the texture, so the reference that GetBackBuffer
            // returned is released right away.
            _renderTarget.Dispose();
            // The viewport and output target are set again because the old ones belong to the
            // previous size and the released view.
            _d3DDevice.ImmediateContext.Rasterizer.SetViewport(0, 0, _window.ClientSize.Width, _window.ClientSize.Height, 0, 1);
            _d3DDevice.ImmediateContext.OutputMerger.SetTargets(_renderTargetView);
        }

        /// <summary>
        /// Returns the field as it is after calling GetOrThrow on the device, so each resource
        /// property runs the same check.
        /// </summary>
        protected T Prepared<T>(ref T property)
        {
            _d3DDevice.GetOrThrow();
            return property;
        }

        protected override void Dispose(bool disposing)
        {
            // The base class disposes first, then the device, swap chain and view fields are each
            // passed to Disposer.
            base.Dispose(disposing);
            Disposer(ref _defaultDevice);
            Disposer(ref _d3DDevice);
            Disposer(ref _swapChain);

            Disposer(ref _renderTarget);
            Disposer(ref _renderTargetView);
            Disposer(ref _depthStencil);
            Disposer(ref _depthStencilView);
        }
    }
}
