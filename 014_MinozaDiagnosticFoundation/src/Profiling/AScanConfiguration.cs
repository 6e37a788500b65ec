/*
 * Holds A-scan settings (point count, bits per point, compression factor and two flags). The
 * constructor sets the defaults, Validate throws at the first bad value, and ToString gives a
 * one-line text summary.
 */
using System;

namespace Minoza.DiagnosticFoundation.Profiling
{
    public class AScanConfiguration
    {
        public int PointQuantity { get; set;  }

        public int PointBitSize { get; set; }
        
        public int CompressionFactor { get; set;  }

        public bool EnvelopeGeneration { get; set; }

        public bool MultipeakFinderProcess { get; set; }


        /// <summary>
        /// The placeholders take the bit size, the point quantity, the compression factor and the
        /// envelope flag, in that order.
        /// </summary>
        private const string DescriptionFormat = "AScans : {0} bits, {1} points, compression {2}, envelope {3}";

        public AScanConfiguration()
        {
            PointQuantity = 32;
            PointBitSize = 8;
            CompressionFactor = 1;
            EnvelopeGeneration = false;
            MultipeakFinderProcess = false;
        }

        /// <summary>
        /// Accepted values are 32 to 8192 points inclusive, a bit size of exactly 8, 12 or 16, and
        /// a compression factor of 1 or more. The constructor defaults (32, 8, 1) all pass.
        /// </summary>
        public void Validate()
        {
            if( PointQuantity < 32 | PointQuantity > 8192)
                throw new ArgumentOutOfRangeException("AScan point quantity must be withing 32 and 8192.");
            if( PointBitSize != 8 & PointBitSize != 12 & PointBitSize != 16)
                throw new ArgumentOutOfRangeException("AScan point bit size must be 8, 12 or 16.");
            if( CompressionFactor < 1)
                throw new ArgumentOutOfRangeException("AScan compression factor must be greater or equal to 1.");
        }

        public override string ToString()
        {
            return String.Format(DescriptionFormat, PointBitSize, PointQuantity, CompressionFactor, EnvelopeGeneration, MultipeakFinderProcess);
        }
    }
}
