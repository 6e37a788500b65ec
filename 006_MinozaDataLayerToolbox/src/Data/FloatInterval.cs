/*
 * Pair of float bounds with a derived length and a truncating checksum; SizeOf reports 8, the
 * bytes of its two 4-byte floats.
 */
using System;

namespace Minoza.DataLayerToolbox.Data
{
    public class FloatInterval
    {
        public float Begin { get; set; }
        public float End { get; set; }
        public float Length => End - Begin;
        public Tuple<float, float> Tuple => new Tuple<float, float>(Begin, End);
        public static uint StaticSizeOf => 8;
        public uint SizeOf => StaticSizeOf;

        public FloatInterval(float begin, float end)
        {
            Begin = begin;
            End = end;
        }

        public int CalculateChecksum()
        {
            // The float sum is truncated toward zero when cast, so bounds 1.5 and 2.0 give 3.
            return (int)(Begin + End);
        }
    }
}
