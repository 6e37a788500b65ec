/*
 * Turns image files into Direct3D 11 shader resources through WIC, and creates blank 2D textures.
 * CreateResourceFromFile picks a WIC decoder from the file extension, decodes the image into
 * 32-bit RGBA pixels, copies them into a new texture and wraps that texture in a shader resource
 * view. Every decode uses the one ImagingFactory made in the static constructor.
 */
using System.IO;
using System.Windows.Media;

using SharpDX.Direct3D11;
using SharpDX.WIC;

using Device = SharpDX.Direct3D11.Device;
using Device1 = SharpDX.Direct3D11.Device1;

using SharpDX.DXGI;
using System.Runtime.InteropServices;
using System;
using SharpDX;

namespace DxEngine.Direct3D {
    public class TextureLoader {
        /// <summary>
        /// Used by LoadBitmap for both the decoder and the format converter; as a public field, any
        /// caller can replace it.
        /// </summary>
        public static ImagingFactory ImagingFactory;

        static TextureLoader() {
            ImagingFactory = new ImagingFactory();
        }

        /// <summary>
        /// The decoder is chosen from the file name alone, not from the file contents, so a PNG
        /// named .jpg is handed to the JPEG decoder.
        /// </summary>
        public static ShaderResourceView CreateResourceFromFile(Device1 device, string fileName) {
            using (FileStream file = new FileStream(fileName, FileMode.Open)) {
                var fileprocessor = GetWicDecoderIdFromFileName(fileName);
                using (var tex2D = LoadFromFile(device, file, fileprocessor)) {
                    return CreateResourceFromTexture(device, tex2D);
                }
            }
        }

        public static ShaderResourceView CreateResourceFromTexture(Device1 device, Texture2D texture) {
            // The view uses the texture's own format and covers all of its mip levels, starting at
            // level 0.
            var shaderResourceViewDescription = new ShaderResourceViewDescription() {
                Format = texture.Description.Format,
                Dimension = SharpDX.Direct3D.ShaderResourceViewDimension.Texture2D,
                Texture2D = new ShaderResourceViewDescription.Texture2DResource() {
                    MipLevels = texture.Description.MipLevels,
                    MostDetailedMip = 0
                }
            };

            return new ShaderResourceView(device, texture, shaderResourceViewDescription);
        }

        public static Texture2D LoadFromFile(Device1 device, FileStream file, System.Guid fileType) {
            using (var bitmap = LoadBitmap(file, fileType)) {
                return CreateTex2DFromBitmap(device, bitmap);
            }
        }

        /// <summary>
        /// Only frame 0 is decoded, so later frames of a multi-frame GIF or TIFF are ignored. That
        /// frame is converted to premultiplied 32-bit RGBA with no dithering, and the converter
        /// itself is returned as the bitmap.
        /// </summary>
        public static SharpDX.WIC.BitmapSource LoadBitmap(FileStream file, System.Guid fileType) {
            var bitmapDecoder = new BitmapDecoder(TextureLoader.ImagingFactory, file, fileType, DecodeOptions.CacheOnLoad);
            var formatConverter = new FormatConverter(ImagingFactory);

            formatConverter.Initialize(
                bitmapDecoder.GetFrame(0),
                SharpDX.WIC.PixelFormat.Format32bppPRGBA,
                BitmapDitherType.None,
                null,
                0.0,
                BitmapPaletteType.Custom);

            return formatConverter;
        }

        public static System.Guid GetWicDecoderIdFromFileName(string fileName) {
            var fileType = GetFileExtensionFromFileName(fileName);
            return GetWicDecoderIdFromFileType(fileType);
        }

        /// <summary>
        /// Takes the text after the last dot and lowercases it, so "Wall.PNG" gives "png". With no
        /// dot, LastIndexOf returns -1 and startIdx is 0, so the whole lowercased name comes back
        /// and is then rejected.
        /// </summary>
        public static string GetFileExtensionFromFileName(string fileName) {
            var startIdx = fileName.LastIndexOf('.') + 1;
            return fileName.Substring(startIdx, fileName.Length - startIdx).ToLower();
        }

        /// <summary>
        /// Only these six exact extensions are accepted; "jpeg" or "tif" fall to the default and
        /// throw.
        /// </summary>
        public static System.Guid GetWicDecoderIdFromFileType(string fileType) {
            switch (fileType) {
                case "bmp": return BitmapDecoderGuids.Bmp;
                case "jpg": return BitmapDecoderGuids.Jpeg;
                case "gif": return BitmapDecoderGuids.Gif;
                case "png": return BitmapDecoderGuids.Png;
                case "tiff": return BitmapDecoderGuids.Tiff;
                case "dds": return BitmapDecoderGuids.Dds;

                default: throw new System.NotSupportedException("Format not supported");
            }
        }

        /// <summary>
        /// Makes a shader-readable texture the size of the bitmap, with one mip level and no
        /// multisampling, in R8G8B8A8_UNorm to match the 4 bytes per pixel from the converter.
        /// </summary>
        public static Texture2D CreateTex2DFromBitmap(Device1 device, SharpDX.WIC.BitmapSource bitmapSource) {
            var description = new Texture2DDescription {
                Width = bitmapSource.Size.Width,
                Height = bitmapSource.Size.Height,
                ArraySize = 1,
                BindFlags = BindFlags.ShaderResource,
                Usage = ResourceUsage.Default,
                CpuAccessFlags = CpuAccessFlags.None,
                Format = Format.R8G8B8A8_UNorm,
                MipLevels = 1,
                OptionFlags = ResourceOptionFlags.None,
                SampleDescription = {
                    Count = 1,
                    Quality = 0
                }
            };

            // Rows are tightly packed, so a 256x128 image gives a stride of 1024 and a 131072-byte
            // buffer.
            int stride = bitmapSource.Size.Width * 4;

            //  Allocate DataStream to receive the WIC image pixels
            using (var buffer = new DataStream(bitmapSource.Size.Height * stride, true, true)) {
                bitmapSource.CopyPixels(stride, buffer);
                var rectangle = new DataRectangle(buffer.DataPointer, stride);

                return new Texture2D(device, description, rectangle);
            }
        }

        /// <summary>
        /// By default the texture is BGRA, readable by shaders, usable as a render target and
        /// created with the Shared flag.
        /// </summary>
        public static Texture2D CreateTexture2D(Device1 device, int w, int h,
              BindFlags flags = BindFlags.ShaderResource | BindFlags.RenderTarget,
              Format format = Format.B8G8R8A8_UNorm,
              ResourceOptionFlags options = ResourceOptionFlags.Shared) {
            var texture2DDescription = new Texture2DDescription {
                BindFlags = flags,
                Format = format,
                Width = w,
                Height = h,
                MipLevels = 1,
                SampleDescription = new SharpDX.DXGI.SampleDescription(1, 0),
                Usage = ResourceUsage.Default,
                OptionFlags = options,
                CpuAccessFlags = CpuAccessFlags.None,
                ArraySize = 1
            };

            return new Texture2D(device, texture2DDescription);
        }
    }
}
