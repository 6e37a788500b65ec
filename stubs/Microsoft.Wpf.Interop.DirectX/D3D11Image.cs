// Stand-in for Microsoft.Wpf.Interop.DirectX (the WPF and Direct3D 11 interop library), which is
// not served: D3D11Image, an image source over WPF's D3DImage that Direct3D 11 draws into. It keeps
// a shared Direct3D 11 texture of the pixel size, hands it to OnRender (the pointer of the texture,
// a DXGI resource, with a flag set when the texture is new) and shows it through a Direct3D 9Ex
// texture opened on the same shared handle, which is the kind of surface D3DImage takes.
// Windows only (d3d9.dll, Direct3D 11).
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using Device = SharpDX.Direct3D11.Device;
using Resource = SharpDX.DXGI.Resource;

namespace Microsoft.Wpf.Interop.DirectX
{
    public class D3D11Image : D3DImage, IDisposable
    {
        private Device _device;
        private Texture2D _texture;
        private IntPtr _direct3D9;
        private IntPtr _device9;
        private IntPtr _texture9;
        private IntPtr _surface9;
        private bool _isNewSurface;

        /// <summary>
        /// Draws a frame into the surface: its pointer, and whether it is new since the last call.
        /// </summary>
        public Action<IntPtr, bool> OnRender { get; set; }

        /// <summary>
        /// Window that owns the Direct3D 9 device.
        /// </summary>
        public IntPtr WindowOwner { get; set; }

        /// <summary>
        /// Makes a new surface of this size; the next OnRender is told it is new.
        /// </summary>
        public void SetPixelSize(int width, int height)
        {
            ReleaseSurface();
            if (width < 1 || height < 1)
                return;

            if (_device == null)
                _device = new Device(DriverType.Hardware, DeviceCreationFlags.BgraSupport);

            _texture = new Texture2D(_device, new Texture2DDescription
            {
                Width = width,
                Height = height,
                MipLevels = 1,
                ArraySize = 1,
                Format = Format.B8G8R8A8_UNorm,
                SampleDescription = new SampleDescription(1, 0),
                Usage = ResourceUsage.Default,
                BindFlags = BindFlags.RenderTarget | BindFlags.ShaderResource,
                CpuAccessFlags = CpuAccessFlags.None,
                OptionFlags = ResourceOptionFlags.Shared
            });

            IntPtr sharedHandle;
            using (var resource = _texture.QueryInterface<Resource>())
                sharedHandle = resource.SharedHandle;

            if (_device9 == IntPtr.Zero)
                CreateDevice9();
            Check(Method<CreateTextureMethod>(_device9, 23)(_device9, width, height, 1, Usage9RenderTarget, FormatA8R8G8B8, PoolDefault, out _texture9, ref sharedHandle));
            Check(Method<GetSurfaceLevelMethod>(_texture9, 18)(_texture9, 0, out _surface9));

            Lock();
            SetBackBuffer(D3DResourceType.IDirect3DSurface9, _surface9);
            Unlock();
            _isNewSurface = true;
        }

        /// <summary>
        /// Has OnRender draw a frame into the surface and shows it.
        /// </summary>
        public void RequestRender()
        {
            if (OnRender == null || _texture == null)
                return;

            Lock();
            try
            {
                // The receiver of a new surface takes a reference of its own and releases it.
                if (_isNewSurface)
                    Marshal.AddRef(_texture.NativePointer);
                OnRender(_texture.NativePointer, _isNewSurface);
                _isNewSurface = false;
                AddDirtyRect(new Int32Rect(0, 0, PixelWidth, PixelHeight));
            }
            finally
            {
                Unlock();
            }
        }

        public void Dispose()
        {
            ReleaseSurface();
            Release(ref _device9);
            Release(ref _direct3D9);
            _device?.Dispose();
            _device = null;
        }

        private void ReleaseSurface()
        {
            if (_surface9 != IntPtr.Zero)
            {
                Lock();
                SetBackBuffer(D3DResourceType.IDirect3DSurface9, IntPtr.Zero);
                Unlock();
            }

            Release(ref _surface9);
            Release(ref _texture9);
            _texture?.Dispose();
            _texture = null;
        }

        #region Direct3D 9Ex

        private const int SdkVersion = 32;
        private const int DeviceTypeHal = 1;
        private const int CreateFlags = 0x40 | 0x04 | 0x02; // hardware vertex processing, multithreaded, FPU preserve
        private const int SwapEffectDiscard = 1;
        private const int Usage9RenderTarget = 1;
        private const int FormatA8R8G8B8 = 21;
        private const int PoolDefault = 0;
        private const uint PresentIntervalImmediate = 0x80000000;

        [StructLayout(LayoutKind.Sequential)]
        private struct PresentParameters
        {
            public int BackBufferWidth, BackBufferHeight, BackBufferFormat, BackBufferCount;
            public int MultiSampleType, MultiSampleQuality, SwapEffect;
            public IntPtr DeviceWindow;
            public int Windowed, EnableAutoDepthStencil, AutoDepthStencilFormat, Flags;
            public int FullScreenRefreshRateInHz;
            public uint PresentationInterval;
        }

        [DllImport("d3d9.dll")]
        private static extern int Direct3DCreate9Ex(int sdkVersion, out IntPtr direct3D);

        private delegate int CreateDeviceExMethod(IntPtr self, int adapter, int deviceType, IntPtr focusWindow, int behaviorFlags, ref PresentParameters parameters, IntPtr fullscreenDisplayMode, out IntPtr device);
        private delegate int CreateTextureMethod(IntPtr self, int width, int height, int levels, int usage, int format, int pool, out IntPtr texture, ref IntPtr sharedHandle);
        private delegate int GetSurfaceLevelMethod(IntPtr self, int level, out IntPtr surface);

        private void CreateDevice9()
        {
            Check(Direct3DCreate9Ex(SdkVersion, out _direct3D9));
            var parameters = new PresentParameters
            {
                BackBufferWidth = 1,
                BackBufferHeight = 1,
                BackBufferCount = 1,
                SwapEffect = SwapEffectDiscard,
                DeviceWindow = WindowOwner,
                Windowed = 1,
                PresentationInterval = PresentIntervalImmediate
            };
            Check(Method<CreateDeviceExMethod>(_direct3D9, 20)(_direct3D9, 0, DeviceTypeHal, WindowOwner, CreateFlags, ref parameters, IntPtr.Zero, out _device9));
        }

        /// <summary>
        /// The COM method in the given slot of the object's table.
        /// </summary>
        private static T Method<T>(IntPtr comObject, int slot) where T : class
        {
            var table = Marshal.ReadIntPtr(comObject);
            return Marshal.GetDelegateForFunctionPointer(Marshal.ReadIntPtr(table, slot * IntPtr.Size), typeof(T)) as T;
        }

        private static void Release(ref IntPtr comObject)
        {
            if (comObject != IntPtr.Zero)
                Marshal.Release(comObject);
            comObject = IntPtr.Zero;
        }

        private static void Check(int result)
        {
            if (result < 0)
                Marshal.ThrowExceptionForHR(result);
        }

        #endregion
    }
}
