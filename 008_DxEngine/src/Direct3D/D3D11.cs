/*
 * Drives a Direct3D 11 device that renders into a shared DXGI surface given by handle. The
 * constructor creates the device. Reset opens the surface as the render target and binds it with a
 * matching depth buffer and viewport. BeginRender clears depth and EndRender flushes. With
 * ResetAfterLockscreen on, a session unlock only raises a flag, and the next EndRender performs
 * the Reset.
 */
using DxEngine.Utils;
using Microsoft.Win32;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Device = SharpDX.Direct3D11.Device;
using Device1 = SharpDX.Direct3D11.Device1;
using Resource = SharpDX.DXGI.Resource;

namespace DxEngine.Direct3D
{
    public class D3D11 : D3D
    {
        private bool _resetAfterLockscreen;
        private Device _defaultDevice;
        private Device1 _d3DDevice;
        private Texture2D _renderTarget;
        private RenderTargetView _renderTargetView;
        private Texture2D _depthStencil;
        private DepthStencilView _depthStencilView;
        private bool _shouldReset = false;

        public Device1 D3DDevice => _d3DDevice.GetOrThrow();

        public Texture2D RenderTarget => Prepared(ref _renderTarget);

        public RenderTargetView RenderTargetView => Prepared(ref _renderTargetView);

        public Texture2D DepthStencil => Prepared(ref _depthStencil);

        public DepthStencilView DepthStencilView => Prepared(ref _depthStencilView);

        public bool IsDisposed => _defaultDevice == null;

        /// <summary>
        /// The early return on an unchanged value keeps the handler from being added twice.
        /// Removing it with a new delegate instance works because delegates compare by target and
        /// method.
        /// </summary>
        public bool ResetAfterLockscreen
        {
            get => _resetAfterLockscreen;
            set
            {
                if (_resetAfterLockscreen == value)
                    return;

                _resetAfterLockscreen = value;

                if (_resetAfterLockscreen)
                    SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SessionSwitch);
                else
                    SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(SessionSwitch);
            }
        }

        public D3D11()
        {
            _defaultDevice = DeviceUtil.Create11(DeviceCreationFlags.BgraSupport | DeviceCreationFlags.PreventThreadingOptimizations, FeatureLevel.Level_9_1);
            // Every other member uses this Device1; _defaultDevice is kept only for Dispose and
            // the IsDisposed test.
            _d3DDevice = _defaultDevice.QueryInterface<Device1>();
        }

        public override WriteableBitmap ToImage()
        {
            return DXSharing.GetBitmap(RenderTarget);
        }

        /// <summary>
        /// Width and height must be at least 1, so a 0-by-600 call throws on width before anything
        /// changes. The depth buffer is sized from these arguments, not from the opened surface, so
        /// the two are expected to agree.
        /// </summary>
        public override void Reset(IntPtr surfaceHandle, int width, int height)
        {
            _d3DDevice.GetOrThrow();

            if (width < 1)
                throw new ArgumentOutOfRangeException(nameof(width));

            if (height < 1)
                throw new ArgumentOutOfRangeException(nameof(height));

            // With IsFrontCounterClockwise set, counter-clockwise triangles count as front faces
            // and CullMode.Front culls them, so only clockwise triangles are drawn.
            var rasterDesc = new RasterizerStateDescription
            {
                IsAntialiasedLineEnabled = false,
                CullMode = CullMode.Front,
                DepthBias = 0,
                DepthBiasClamp = 0,
                IsDepthClipEnabled = true,
                FillMode = SharpDX.Direct3D11.FillMode.Solid,
                IsFrontCounterClockwise = true,
                IsMultisampleEnabled = false,
                IsScissorEnabled = false,
                SlopeScaledDepthBias = 0
            };

            var renderTargetViewDesc = new RenderTargetViewDescription
            {
                Format = Format.B8G8R8A8_UNorm,
                Dimension = RenderTargetViewDimension.Texture2D,
                Texture2D = { MipSlice = 0 }
            };

            var rasterState = _d3DDevice.ImmediateContext.Rasterizer.State;

            // rasterState is read back after Disposer and bound below, so Disposer leaves the new
            // state in the variable.
            Disposer(ref rasterState, new RasterizerState(D3DDevice, rasterDesc));

            _d3DDevice.ImmediateContext.Rasterizer.State = rasterState;

            using (var handle = new ComObject(surfaceHandle))
            {
                // Returning here keeps the new raster state but leaves the previous targets, views
                // and viewport in place.
                if (handle.IsDisposed)
                    return;

                using (var resource = handle.QueryInterface<Resource>())
                {
                    // The shared handle lets this device open the same surface as a Texture2D,
                    // which the render target view created next wraps.
                    Disposer(ref _renderTarget, _d3DDevice.OpenSharedResource<Texture2D>(resource.SharedHandle));
                }
                Disposer(ref _renderTargetView, new RenderTargetView(_d3DDevice, _renderTarget, renderTargetViewDesc));
                Disposer(ref _depthStencil, TextureLoader.CreateTexture2D(_d3DDevice, width, height, BindFlags.DepthStencil, Format.D24_UNorm_S8_UInt, ResourceOptionFlags.Shared));
                Disposer(ref _depthStencilView, new DepthStencilView(_d3DDevice, _depthStencil));
            }

            _d3DDevice.ImmediateContext.Rasterizer.SetViewport(new Viewport(0, 0, width, height, 0.0f, 1.0f));
            _d3DDevice.ImmediateContext.OutputMerger.SetTargets(_depthStencilView, _renderTargetView);
        }

        public override void BeginRender(DrawEventArgs args)
        {
            _d3DDevice.GetOrThrow();

            // Only depth is cleared, to the far value 1.0; colour and stencil keep their contents.
            _d3DDevice.ImmediateContext.ClearDepthStencilView(DepthStencilView, DepthStencilClearFlags.Depth, 1.0f, 0);
        }

        public override void EndRender(DrawEventArgs args)
        {
            _d3DDevice.ImmediateContext.Flush();

            // Clearing the flag before Reset means a Reset that throws is not retried on the next
            // frame.
            if (_shouldReset)
            {
                _shouldReset = false;
                Reset(args);
            }
        }

        protected T Prepared<T>(ref T property)
        {
            _d3DDevice.GetOrThrow();

            return property;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Disposer(ref _defaultDevice, null);
                Disposer(ref _d3DDevice, null);
                Disposer(ref _renderTarget, null);
                Disposer(ref _renderTargetView, null);
                Disposer(ref _depthStencil, null);
                Disposer(ref _depthStencilView, null);

                // Unsubscribes from the static SystemEvents.SessionSwitch event, which would
                // otherwise keep referencing this instance.
                ResetAfterLockscreen = false;
            }

            base.Dispose(disposing);
        }

        private void SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            // Lock and all other switch reasons are ignored.
            if (e.Reason == SessionSwitchReason.SessionUnlock)
            {
                _shouldReset = true;
            }
        }
    }
}
