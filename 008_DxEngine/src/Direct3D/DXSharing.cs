using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace DxEngine.Direct3D
{
    /// <summary>
    /// Reads textures back from the GPU into WPF bitmaps.
    /// </summary>
    public static class DXSharing
    {
        /// <summary>
        /// Copies a 32-bit BGRA or RGBA texture into a new bitmap through a staging copy. Null when
        /// there is no texture yet (nothing rendered).
        /// </summary>
        public static WriteableBitmap GetBitmap(Texture2D texture)
        {
            if (texture == null)
                return null;

            var description = texture.Description;
            description.Usage = ResourceUsage.Staging;
            description.BindFlags = BindFlags.None;
            description.CpuAccessFlags = CpuAccessFlags.Read;
            description.OptionFlags = ResourceOptionFlags.None;
            description.MipLevels = 1;
            description.ArraySize = 1;
            description.SampleDescription = new SampleDescription(1, 0);

            using (var device = texture.Device)
            using (var staging = new Texture2D(device, description))
            {
                var context = device.ImmediateContext;
                context.CopySubresourceRegion(texture, 0, null, staging, 0);

                var box = context.MapSubresource(staging, 0, MapMode.Read, SharpDX.Direct3D11.MapFlags.None);
                var pixels = new byte[box.RowPitch * description.Height];
                Marshal.Copy(box.DataPointer, pixels, 0, pixels.Length);
                context.UnmapSubresource(staging, 0);

                // WPF wants blue first: an RGBA texture (the swap chain's) has red and blue swapped.
                if (description.Format == Format.R8G8B8A8_UNorm)
                {
                    for (int i = 0; i < pixels.Length; i += 4)
                    {
                        var red = pixels[i];
                        pixels[i] = pixels[i + 2];
                        pixels[i + 2] = red;
                    }
                }

                var bitmap = new WriteableBitmap(description.Width, description.Height, 96, 96, PixelFormats.Pbgra32, null);
                bitmap.WritePixels(new Int32Rect(0, 0, description.Width, description.Height), pixels, box.RowPitch, 0);
                return bitmap;
            }
        }
    }
}
