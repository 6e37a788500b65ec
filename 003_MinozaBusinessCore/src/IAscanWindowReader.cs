using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Values are explicit because they may be persisted. Do not renumber them.
    /// </summary>
    public enum AscanWindowProgrammingStrategy
    {
        /// <summary>
        /// In this strategy, the user defines the point quantity as parameter and regarding edition of values, the sampling ratio will never be a non-integer value
        /// </summary>
        FixedNumberOfPointAutoSamplingRatio = 0,

        /// <summary>
        /// In this strategy, the point quantity will be computed by Vision Core software regarding the operations as modifying a sampling ratio value. 
        /// The parameters edition (start_in_depth, start_in_time, range in depth, range in time) triggers also a change of the point quantity
        /// </summary>
        AutoNumberOfPointAutoSamplingRatio = 1,

        /// <summary>
        /// In this strategy, the sampling ratio will keep a fixed memory value to compute window parameters in time. 
        /// This value is changed only if it is clipped. 
        /// The point quantity will be computed by the Vision Core software regarding the operations as modifying a sampling ratio value.
        /// </summary>
        AutoNumberofPointFixedSamplingRatio = 2
    }

    /// <summary>
    /// Read-only view. Time values are integer tenths of a nanosecond, so 1 µs is 10000.
    /// </summary>
    public interface IAscanWindowReader
    {
        // point quantity
        IBoundedValue<int> PointsQuantity { get; }

        // Positioning in mm
        IBoundedValue<double> StartInDepth { get; }
        /// <summary>
        /// Programmed values are what was requested, and the unprefixed ones are the values in
        /// effect. The two can differ after clipping.
        /// </summary>
        IBoundedValue<double> ProgrammedStartInDepth { get; }

        // Positioning in mm
        IBoundedValue<double> RangeInDepth { get; }
        IBoundedValue<double> ProgrammedRangeInDepth { get; }

        //***************
        // all time values are integer 1/10 of ns
        //***************

        IBoundedValue<long> StartInTime { get; }
        /// <summary>
        /// Example: a 2.5 µs start is stored as 25000.
        /// </summary>
        IBoundedValue<long> ProgrammedStartInTime { get; }

        IBoundedValue<long> RangeInTime { get; }
        IBoundedValue<long> ProgrammedRangeInTime { get; }

        /// <summary>
        /// ScaleFactor value is an integer value with two existing values : 1 and 8. The type is int
        /// because all Mercury acquisition values, as StartInDepth or RangeInDepth, are integer values and ScaleFactor is applied before on acquiried data. 
        /// ScaleFactor value allows doing MRTs acquisitions of better precision than 11,72 mm.
        /// </summary>
        IBoundedValue<int> ScaleFactor { get; }

        /// <summary>
        /// The attribute specifies the strategy to program A-Scan Window
        /// </summary>
        IObservableValue<AscanWindowProgrammingStrategy> AscanWindowProgrammingStrategy { get; }


        /// <summary>
        /// Separate from AscanWindowProgrammingStrategy. Both are needed to know how point quantity
        /// and sampling are derived.
        /// </summary>
        IObservableValue<SamplingStrategy> AscanWindowSamplingStrategy { get; }

    }
}
