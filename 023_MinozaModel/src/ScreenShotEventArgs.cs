/*
 * Event payload carrying one settable System.Drawing Bitmap screenshot.
 */
namespace Minoza.Model
{
    using System;
    using System.Drawing;

    public class ScreenShotEventArgs : EventArgs
    {
        public Bitmap ScreenShot { get; set; }
    }
}
