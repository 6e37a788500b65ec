/*
 * Pair of int bounds with a length of End minus Begin, a plain-sum checksum and an 8-byte size for
 * its two ints.
 */
using System;

namespace Minoza.DataLayerToolbox.Data
{
    public class IntInterval
    {
        public int Begin { get; set; }
        public int End { get; set; }
        /// <summary>
        /// For the signed 16-bit span -32768 to 32767 this gives 65535, one less than the number of
        /// values in it.
        /// </summary>
        public int Length => End - Begin;
        public Tuple<int, int> Tuple => new Tuple<int, int>(Begin, End);
        public static uint StaticSizeOf => 8;
        public uint SizeOf => StaticSizeOf;

        public IntInterval(int begin, int end)
        {
            Begin = begin;
            End = end;
        }

        public int CalculateChecksum()
        {
            return Begin + End;
        }
    }
}
