/*
 * Layers Direct2D drawing and a DirectWrite factory onto the Direct3D device set up by the base
 * class. The constructor wraps that device in a Direct2D device and context once. Each Reset
 * builds a new Direct2D bitmap over the render target surface and makes it the context's target.
 * Rendering nests Direct2D's BeginDraw and EndDraw inside the base class's begin and end, and
 * disposal frees the Direct2D objects before the base class disposes.
 */
using System;
using DxEngine.Utils;
using SharpDX.Direct2D1;
using SharpDX.DXGI;
using SharpDX.DirectWrite;
using AlphaMode = SharpDX.Direct2D1.AlphaMode;
using Bitmap1 = SharpDX.Direct2D1.Bitmap1;
using DeviceContext = SharpDX.Direct2D1.DeviceContext;
using DeviceContextOptions = SharpDX.Direct2D1.DeviceContextOptions;
using Factory1 = SharpDX.Direct2D1.Factory1;
using Format = SharpDX.DXGI.Format;

namespace DxEngine.Direct3D
{
    public class D2D : D3D11
    {
        public Factory1 Factory2D;
        public SharpDX.DirectWrite.Factory1 FactoryDw;

        private DeviceContext _d2dDeviceContext;
        private Bitmap1 _d2dBackBuffer;
        private SharpDX.Direct2D1.Device _d2dDevice;
        private SharpDX.DXGI.Device _dxgiDevice;
       
        public DeviceContext RenderTarget2D => Prepared(ref _d2dDeviceContext);
        /// <summary>
        /// Only Reset reads this, when it builds the bitmap's pixel format, so a change takes
        /// effect at the next Reset; the constructor sets it to Ignore.
        /// </summary>
        protected AlphaMode AlphaMode { get; set; }

        public D2D()
        {
            FactoryDw = new SharpDX.DirectWrite.Factory1();
            Factory2D = new Factory1();
            // The base constructor runs before this body, so D3DDevice is already available when
            // it is wrapped for Direct2D here.
            _dxgiDevice = D3DDevice.QueryInterface<SharpDX.DXGI.Device>();
            _d2dDevice = new SharpDX.Direct2D1.Device(Factory2D, _dxgiDevice);
            _d2dDeviceContext = new DeviceContext(_d2dDevice, DeviceContextOptions.None) { AntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive, TextAntialiasMode = SharpDX.Direct2D1.TextAntialiasMode.Grayscale };
            AlphaMode = AlphaMode.Ignore;
        }

        public override void Reset(IntPtr surfaceHandle, int w, int h)
        {
            base.Reset(surfaceHandle, w, h);

            using (var surface = RenderTarget.QueryInterface<Surface>())
            {
                // CannotDraw with Target makes the bitmap usable only as a drawing target and not
                // as a source for drawing bitmaps; its DPI follows the factory's desktop DPI.
                var properties = new BitmapProperties1(new SharpDX.Direct2D1.PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode), Factory2D.DesktopDpi.Width, Factory2D.DesktopDpi.Height, SharpDX.Direct2D1.BitmapOptions.CannotDraw | SharpDX.Direct2D1.BitmapOptions.Target);
                // The bitmap is tied to the surface of the current render target, so after each
                // base Reset it is rebuilt and the previous one is handed to Disposer.
                Disposer(ref _d2dBackBuffer, new Bitmap1(_d2dDeviceContext, surface, properties));
                _d2dDeviceContext.Target = _d2dBackBuffer;
            }
        }

        public override void BeginRender(DrawEventArgs args)
        {
            base.BeginRender(args);
            // The base class begins its frame first, so Direct2D drawing happens inside it.
            _d2dDeviceContext.BeginDraw();
        }

        public override void EndRender(DrawEventArgs args)
        {
            // Direct2D's batch ends before the base class ends the frame, so pending 2D drawing is
            // submitted first.
            _d2dDeviceContext.EndDraw();
            base.EndRender(args);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Objects are released before the ones they were made from: bitmap, context,
                // Direct2D device, DXGI device, then the factories.
                Disposer(ref _d2dBackBuffer);
                Disposer(ref _d2dDeviceContext);
                Disposer(ref _d2dDevice);
                Disposer(ref _dxgiDevice);
                Disposer(ref Factory2D);
                Disposer(ref FactoryDw);
            }
            base.Dispose(disposing);
        }
    }
}
