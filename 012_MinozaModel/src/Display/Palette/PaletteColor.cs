/*
 * Stores one RGB color and converts it to and from a hex string such as "ff8000", which gives R
 * 255, G 128, B 0.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Minoza.Model.Display.Palette
{
    public class PaletteColor : IPaletteColor
    {
        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public PaletteColor(byte red, byte green, byte blue)
        {
            R = red;
            G = green;
            B = blue;
        }

        public PaletteColor(string hex)
        {
            ApplyHexString(hex);
        }

        /// <summary>
        /// The string must have an even length and at least three digit pairs; only the first three
        /// bytes are used, and anything shorter throws when the bytes are read.
        /// </summary>
        public void ApplyHexString(string hex)
        {
            var bytes = HexStringToByteArray(hex);
            R = bytes[0];
            G = bytes[1];
            B = bytes[2];
        }

        public string ExtractHexString()
        {
            return ByteArrayToString(new byte[] {R, G, B});
        }

        private static byte[] HexStringToByteArray(string hex)
        {
            int length = hex.Length;
            var bytes = new byte[length / 2];

            for (int i = 0; i < length; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return bytes;
        }

        private static string ByteArrayToString(IReadOnlyCollection<byte> bytes)
        {
            var hex = new StringBuilder(bytes.Count * 2);
            foreach (var b in bytes)
            {
                // The x2 format pads each byte to two lowercase digits, so 10 becomes "0a".
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }
    }
}
