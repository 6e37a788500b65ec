/*
 * Two-dimensional amplitude buffers for A-scan data (short) and C-scan data (byte), both built on
 * one generic base. The base keeps Width*Height within the length of the Amplitudes array, which
 * the caller assigns. The width and height setters each check the new dimension against the other
 * current one before storing it. Status, scan and index positions, and the first and last scan
 * positions, are plain settable values carried alongside the amplitudes.
 */
using BaseUtil.Net;
using System;

namespace Minoza.DataComponent.GpuBuffer
{
    public sealed class AscanBuffer : GpuBuffer<short>
    {
        public AscanBuffer()
        {
        }
    }

    public sealed class CscanBuffer : GpuBuffer<byte>
    {
        public CscanBuffer()
        {
        }
    }

    public abstract class GpuBuffer<T>
    {
        int _height;
        int _width;

        public int Width
        {
            get => _width;
            // Validation runs before assignment, so a rejected width leaves the previous value in
            // place.
            set
            {
                ValidateWidth( value );
                _width = value;
            }
        }

        public int Height
        {
            get => _height;
            set
            {
                ValidateHeight( value );
                _height = value;
            }
        }

        // Same as Pitch on MemoryCube but not used for this type of data.
        public int Pitch { get { return 0; } }

        /// <summary>
        /// Cells in use. AvailableCapacity is whatever remains of the Amplitudes length: for
        /// example, 100 amplitudes with 8x10 in use leaves 20.
        /// </summary>
        public int Count => Width * Height;
        /// <summary>
        /// Reads Amplitudes.Length, so Amplitudes must be assigned before this, AvailableCapacity
        /// or either dimension setter is used.
        /// </summary>
        public int Capacity => Amplitudes.Length;
        public int AvailableCapacity => Capacity - Count;
        public byte[] Status { get; set; }
        public T[] Amplitudes { get; set; }
        public long BufferFirstScanPosition { get; set; }
        public long BufferLastScanPosition { get; set; }
        public int Positions_Count { get; set; }
        public long[] Positions_ScanAxis { get; set; }
        public long[] Positions_IndexAxis { get; set; }

        private void ValidateWidth( int value )
        {
            if( value < 0 )
            {
                throw new ArgumentException( "Value can not be < 0)" );
            }

            // Checks the new width against the current height: with Height 10 and 100 amplitudes,
            // width 11 gives 110 and is rejected, while width 10 is accepted.
            var count = value * Height;

            if( count > Capacity )
            {
                throw new ArgumentException( $"Count can not be > Capacity ({value}*{Height} > {Capacity})" );
            }
        }

        private void ValidateHeight( int value )
        {
            if( value < 0 )
            {
                throw new ArgumentException( "Value can not be < 0)" );
            }

            // Mirror of the width check: with Width 8 and 100 amplitudes, height 13 gives 104 and
            // throws.
            var count = value * Width;

            if( count > Capacity )
            {
                throw new ArgumentException( $"Count can not be > Capacity ({value}*{Width} > {Capacity})" );
            }
        }
    }
}
