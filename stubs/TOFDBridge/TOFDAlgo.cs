// Stand-in for the maker's native TOFD processing library (TOFDBridge.dll): lateral-wave
// synchronization and removal on a B-scan held as consecutive A-scans of ascanSize samples.
using System;

namespace TOFDBridge
{
    public sealed class TOFDAlgo
    {
        /// <summary>
        /// The largest shift, in samples, tried when aligning an A-scan on the reference.
        /// </summary>
        private const int MaximumShift = 64;

        /// <summary>
        /// Shifts each A-scan from firstAscan to lastAscan so that its samples between lowerSample
        /// and upperSample match the reference A-scan best (largest cross-correlation). Writes the
        /// shifted A-scans to output and each shift to offsets (sample i of the input lands at
        /// i + offset; uncovered samples are 0). Input and output may be the same buffer.
        /// </summary>
        public void Synchronize(short[] input, int ascanSize, int referenceAscan, int firstAscan, int lastAscan,
            int lowerSample, int upperSample, short[] output, short[] offsets)
        {
            short[] reference = CopyAscan(input, referenceAscan, ascanSize);
            for (int scan = firstAscan; scan <= lastAscan; scan++)
            {
                short[] ascan = CopyAscan(input, scan, ascanSize);
                int bestShift = 0;
                double bestCorrelation = double.NegativeInfinity;
                for (int shift = -MaximumShift; shift <= MaximumShift; shift++)
                {
                    double correlation = 0;
                    for (int i = lowerSample; i <= upperSample; i++)
                    {
                        int source = i - shift;
                        if (source >= 0 && source < ascanSize)
                        {
                            correlation += (double)reference[i] * ascan[source];
                        }
                    }
                    if (correlation > bestCorrelation)
                    {
                        bestCorrelation = correlation;
                        bestShift = shift;
                    }
                }

                int start = scan * ascanSize;
                for (int i = 0; i < ascanSize; i++)
                {
                    int source = i - bestShift;
                    output[start + i] = source >= 0 && source < ascanSize ? ascan[source] : (short)0;
                }
                offsets[scan] = (short)bestShift;
            }
        }

        /// <summary>
        /// Takes the lateral wave from the reference A-scan of original (samples lowerSample to
        /// upperSample) and subtracts it from each synchronized A-scan from firstAscan to
        /// lastAscan, writing the result to output (which may be the synchronized buffer).
        /// </summary>
        public void RemoveLateralWave(short[] original, int ascanSize, int referenceAscan, int firstAscan, int lastAscan,
            int lowerSample, int upperSample, short[] synchronized, short[] output)
        {
            short[] lateralWave = CopyAscan(original, referenceAscan, ascanSize);
            for (int scan = firstAscan; scan <= lastAscan; scan++)
            {
                int start = scan * ascanSize;
                for (int i = 0; i < ascanSize; i++)
                {
                    int value = synchronized[start + i];
                    if (i >= lowerSample && i <= upperSample)
                    {
                        value -= lateralWave[i];
                    }
                    output[start + i] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, value));
                }
            }
        }

        private static short[] CopyAscan(short[] buffer, int scan, int ascanSize)
        {
            var ascan = new short[ascanSize];
            Array.Copy(buffer, scan * ascanSize, ascan, 0, ascanSize);
            return ascan;
        }
    }
}
