/*
 * Converts raw integer amplitude samples into float values by linear scaling, choosing between two
 * formulas from the sample and value intervals it is built with. The constructor picks the formula
 * once and captures it in two delegates, one for single samples and one for short arrays, so later
 * calls only apply a fixed multiplier. Instances come only from the two static factories, the
 * second reading its bounds from an AscanDescriptor.
 */
using System;
using System.Runtime.CompilerServices;
using Minoza.DataComponent.RawData;

namespace Minoza.DataLayerToolbox.Data
{
    public class SampleConverter
    {
        /// <summary>
        /// Both delegates are set once in the constructor and share the same formula and
        /// multiplier.
        /// </summary>
        private Func<int, float> _converter;
        private Func<short[], float[]> _converterArray;

        private SampleConverter(IntInterval sampleInterval, FloatInterval valueInterval)
        {
            var samplingRange = (uint)sampleInterval.Length;
            float valueRange = valueInterval.Length;

            // A negative Begin selects the signed formula, where the span gains one so it counts
            // every sample value: -32768 to 32767 gives 65536, and a value span of 200 then gives
            // a multiplier of about 0.00305.
            if (sampleInterval.Begin < 0)
            {
                var samplingMaximum = (short)sampleInterval.End;
                samplingRange = samplingRange + 1;
                var sampleMultiplier = valueRange / samplingRange;

                // Samples above the interval's End wrap down by the span, and the rest shift up by
                // one; with the numbers above, 32767 maps to 100, -32768 to about -99.997 and
                // 65535 to about -0.003.
                _converter = sample =>
                             {
                                 // Switch sign over the 0 sample
                                 return (sample > samplingMaximum ? sample - (int)samplingRange : sample + 1) *
                                        sampleMultiplier;
                             };

                _converterArray = sampleArray =>
                                  {
                                      float[] returnedArray = new float[sampleArray.Length];
                                      for (int i = 0; i < sampleArray.Length; i++)
                                      {
                                          returnedArray[i] = (sampleArray[i] > samplingMaximum
                                                                  ? sampleArray[i] - (int)samplingRange
                                                                  : sampleArray[i] + 1) * sampleMultiplier;
                                      }

                                      return returnedArray;
                                  };
            }
            else
            {
                // A non-negative Begin scales by value span over sample span with no offsets, so 0
                // to 255 onto 0 to 100 maps 255 to 100 and 0 to 0.
                var sampleMultiplier = valueRange / samplingRange;

                _converter = sample => sample * sampleMultiplier;

                _converterArray = sampleArray =>
                                  {
                                      float[] returnedArray = new float[sampleArray.Length];
                                      for (int i = 0; i < sampleArray.Length; i++)
                                      {
                                          returnedArray[i] = sampleArray[i] * sampleMultiplier;
                                      }

                                      return returnedArray;
                                  };
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ToFloat(int sample) => _converter(sample);

        /// <summary>
        /// Returns a new array of the same length and leaves the input unchanged.
        /// </summary>
        public float[] ToFloat(short[] sampleArray) => _converterArray(sampleArray);

        public static SampleConverter CreateNewFromIntervals(IntInterval sampleInterval,
                                                             FloatInterval valueInterval) =>
            new SampleConverter(sampleInterval, valueInterval);
        
        /// <summary>
        /// amplitudeMultiplier scales both value bounds, e.g. ±100 % at 200 % gives ±200 %.
        /// </summary>
        public static SampleConverter CreateNewFromDescriptor(AscanDescriptor descriptor,
                                                              int amplitudeMultiplier = 1) =>
            new SampleConverter(
                new IntInterval(descriptor.AmplitudeSampleMin, descriptor.AmplitudeSampleMax),
                new FloatInterval(descriptor.AmplitudeValueMin * amplitudeMultiplier, descriptor.AmplitudeValueMax * amplitudeMultiplier)
            );
    }
}
