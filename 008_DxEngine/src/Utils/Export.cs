/*
 * Writes a WPF WriteableBitmap to disk as a single-frame PNG, overwriting any file already at that
 * path.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace DxEngine.Utils
{
    public static class Export
    {
        public static void SaveWritableBitmap(WriteableBitmap bitmap, string filepath)
        {
            using (var fs = new FileStream(filepath, FileMode.Create))
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                encoder.Save(fs);
            }
        }
    }
}
