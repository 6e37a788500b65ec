using System;
using System.Linq;
using WinUtil.Net.Serialization;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Find multiple peaks Configuration
    /// </summary>
    public class FindMultiPeaksConfiguration : IConfiguration<FindMultiPeaksConfiguration>
    {
        /// <summary>
        /// Apply the algorithm only on a certain interval of points (not the original whole points)
        /// by passing it's first point index and the number of points we want to process,
        /// </summary>
        public struct IntervalIndex : IDescriptable
        {
            /// <summary>
            /// The maximum number of points to process
            /// </summary>
            public const uint MaxLength = uint.MaxValue;
            /// <summary>
            /// Default constructor related to whole points
            /// </summary>
            public static readonly IntervalIndex Default = new IntervalIndex(0, uint.MaxValue);
            /// <summary>
            /// The first point index in the original data we want to apply the algorithm
            /// </summary>
            public uint FirstPointIndex { get; }
            /// <summary>
            /// Number of point to process
            /// </summary>
            public uint NumberOfPoints { get; }
            /// <summary>
            /// NumberOfPoints is a count, not an end index; for example (10, 20) covers points 10
            /// through 29.
            /// </summary>
            public IntervalIndex(uint firstIndex, uint numberOfPoints)
            {
                FirstPointIndex = firstIndex;
                NumberOfPoints = numberOfPoints;
            }

            public bool IsEmpty()
            {
                return NumberOfPoints == 0;
            }

            public bool UseAllPoints()
            {
                // uint.MaxValue is a marker meaning all points, not a real length.
                return NumberOfPoints == MaxLength;
            }
            /// <inheritdoc />
            public override string ToString()
            {
                return GetDescription().ToString();
            }
            /// <inheritdoc />
            public ISerializableDescription GetDescription()
            {
                const string desName = "IntervalIndex";
                var properties = new[]
                {
                    new SerializableProperty("FirstPointIndex", FirstPointIndex),
                    new SerializableProperty("NumberOfPoints", NumberOfPoints),
                };
                return new SerializableDescription(desName, SerializableConversionHelper.ConvertToDictionary(properties));
            }
        }
        /// <summary>
        /// Peak detection strategy
        /// </summary>
        public enum PeakDetectionEnum
        {
            /// <summary>
            /// These are bit flags: DetectAllPeaks (0x03) is the positive and negative flags
            /// combined.
            /// </summary>
            DetectPositivePeaks = 0x01,
            DetectNegativePeaks = 0x02,
            DetectAllPeaks = 0x03
        }

        /// <summary>
        /// The watcher records the creating thread; Clone refuses to run on any other thread.
        /// </summary>
        private readonly ThreadIdWatcher _watcher;

        /// <summary>
        /// convert absolute height from decibel to amplitude ratio
        /// </summary>
        /// <param name="decibel">the peak height ratio value in decibel</param>
        /// <returns>the height ratio</returns>
        public static float HeightRatioFromDecibel(float decibel)
        {
            // The sign is dropped, so -6 dB and 6 dB give the same ratio, which is always at least
            // 1. For example, 20 dB gives 10 and 6 dB gives about 2.
            decibel = Math.Abs(decibel);
            float heightRatio = (float)Math.Pow(10, decibel / 20d);
            return heightRatio;
        }
        /// <summary>
        /// convert absolute height from ratio to decibel
        /// </summary>
        /// <param name="heightRatio">the peak height ratio value</param>
        /// <returns>the height in decibel</returns>
        public static float DecibelFromHeightRatio(float heightRatio)
        {
            // The sign is dropped. A ratio of 0 gives negative infinity, and ratios below 1 give
            // negative dB; for example 10 gives 20 dB.
            heightRatio = Math.Abs(heightRatio);
            float heightRatiodB = 20 * (float)Math.Log10(heightRatio);
            return heightRatiodB;
        }

        /// <summary>
        /// Validate if this configuration formation is correct
        /// </summary>
        /// <exception cref="ArgumentException">If PositiveThreshold is negative</exception>
        /// <exception cref="ArgumentException">If NegativeThreshold is positive</exception>
        /// <exception cref="ArgumentException">If the number of points is less than 3</exception>
        public void Validate()
        {
            if (PositiveThreshold < 0)
                throw new ArgumentException("PositiveThreshold must be >= 0");
            if (NegativeThreshold > 0)
                throw new ArgumentException("NegativeThreshold must be <= 0");
            // At least 3 points are required. The default interval (all points) passes, while an
            // empty interval fails here.
            if (IntervalToUse.NumberOfPoints < 3)
                throw new ArgumentException("Number of points must be >= 3");
        }

        /// <summary>
        /// Serializes the configuration
        /// </summary>
        /// <returns></returns>
        public ISerializableDescription GetDescription()
        {
            const string desName = "FindMultiPeaksConfiguration";
            var serializableProperties = new[]
            {
                new SerializableProperty("PeakDetectionStrategy", PeakDetectionStrategy), 
                new SerializableProperty("PeakHeightRatio", PeakHeightRatio), 
                new SerializableProperty("PositiveThreshold", PositiveThreshold), 
                new SerializableProperty("NegativeThreshold", NegativeThreshold), 
                new SerializableProperty("DestinationIDs", DestinationIDs.Select(id => $"{id}").ToArray()), 
            };
            var subItems = new[]
            {
                new SerializableDescription("IntervalToUse", null, new[] {IntervalToUse.GetDescription()}),
            };
            return new SerializableDescription(desName, SerializableConversionHelper.ConvertToDictionary(serializableProperties), subItems);
        }

        /// <summary>
        /// The List of destination Ids the output will be assigned to
        /// </summary>
        public IReadOnlyIdCollection DestinationIDs { get; }

        /// <summary>
        /// Absolute height ratio between the max and min of a peak
        /// We must have the height of peak greater than the this given threshold
        /// to consider it as a valid peak
        /// </summary>
        public float PeakHeightRatio { get; }

        /// <summary>
        /// Positive Threshold value
        /// If data is less than this value We want to remove high frequencies by zero the data.
        /// </summary>
        public float PositiveThreshold { get; }

        /// <summary>
        /// Negative Threshold value
        /// If data is greater than this value We want to remove high frequencies by zero the data.
        /// </summary>
        public float NegativeThreshold { get; }

        /// <summary>
        /// Peak Detection Strategy
        /// Detect positive peaks
        /// Detect negative peaks
        /// Or All peaks - both positive and negative peaks    
        /// </summary>
        public PeakDetectionEnum PeakDetectionStrategy { get; }

        /// <summary>
        /// Apply the algorithm only on a certain interval of points (not the original whole points)
        /// by passing it's first point index and the number of points we want to process
        /// </summary>
        public IntervalIndex IntervalToUse { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="destinationIds">list of destination Ids of data</param>
        /// <param name="peakHeightInDecibel">peak height ratio in decibel</param>
        /// <param name="interval">interval to process</param>
        /// <param name="positiveThreshold">Positive Threshold value</param>
        /// <param name="negativeThreshold">Negative Threshold value</param>
        /// <param name="strategy">peak detection strategy</param>
        public FindMultiPeaksConfiguration(IReadOnlyIdCollection destinationIds, float peakHeightInDecibel, IntervalIndex interval, float positiveThreshold = 0f, float negativeThreshold = 0f, PeakDetectionEnum strategy = PeakDetectionEnum.DetectAllPeaks)
        {
            _watcher = new ThreadIdWatcher();

            DestinationIDs = destinationIds;
            // The height is stored as a linear ratio, not in dB. Use DecibelFromHeightRatio to get
            // the dB value back.
            PeakHeightRatio = HeightRatioFromDecibel(peakHeightInDecibel);
            IntervalToUse = interval;
            PositiveThreshold = positiveThreshold;
            NegativeThreshold = negativeThreshold;
            PeakDetectionStrategy = strategy;
        }

        /// <summary>
        /// Clone the configuration
        /// </summary>
        /// <returns></returns>
        public FindMultiPeaksConfiguration Clone()
        {
            ValidateThread();
            // The shallow copy is enough for the scalars and the interval struct, but
            // DestinationIDs is still shared with the original.
            return MemberwiseClone() as FindMultiPeaksConfiguration;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        /// <summary></summary>
        /// <exception cref="InvalidOperationException">If the caller thread isn't the thread that created the configuration or the last caller</exception>
        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread(nameof(ValidateThread)))
                throw new InvalidOperationException("Caller thread must be the owner thread");
        }
    }
}
