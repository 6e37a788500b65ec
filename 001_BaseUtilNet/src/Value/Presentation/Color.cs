/*
 * Holds a color as four independent byte channels and packs them into a 32-bit int in two byte
 * orders.
 */
namespace BaseUtil.Net.Value.Presentation
{
    public struct Color
    {
        public Color(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public int ToRgba()
        {
            // From low byte to high: R, G, B, A; for example A=0x11, R=0x22, G=0x33, B=0x44 gives
            // 0x11443322, and an A of 0x80 or more makes the int negative.
            return (A << 0x18) | (B << 0x10) | (G << 8) | R;
        }

        public int ToArgb()
        {
            // Uses the reverse byte order of ToRgba; the same example gives 0x44332211.
            return (B << 0x18) | (G << 0x10) | (R << 8) | A;
        }

        public override string ToString()
        {
            return $"A: {A} R: {R} G: {G} B: {B}";
        }
    }
}
