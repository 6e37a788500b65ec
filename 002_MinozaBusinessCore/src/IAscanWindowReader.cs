using System;
using BaseUtil.Net.Value;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Read only interface of A-scan window.
    /// </summary>
    public interface IAscanWindowReader
    {
        /// <summary>
        /// Update requested when scale factor changes.
        /// </summary>
        event Action ScaleFactorChanged;

        /// <summary>
        /// Update requested whenever A-scan window start in depth changes.
        /// </summary>
        event Action StartInDepthChanged;

        /// <summary>
        /// Update requested whenever A-scan window range in depth changes.
        /// </summary>
        event Action RangeInDepthChanged;

        /// <summary>
        /// Indicates the resolution of each point in seconds.
        /// </summary>
        double PointResolutionInSecond { get; }

        /// <summary>
        /// Indicates the resolution of each point in tenth of nanosecond.
        /// </summary>
        double PointResolutionInTenthOfNanosecond { get; }

        /// <summary>
        /// Indicates the effective resolution of each point in seconds when compression is used.
        /// </summary>
        double CompressedPointResolutionInSecond { get; }

        /// <summary>
        /// Indicates the total points quantity of the A-scan window.
        /// </summary>
        IBoundedValue<int> PointsQuantity { get; }

        /// <summary>
        /// Indicates the start depth of the A-scan window in millimeter.
        /// </summary>
        double StartInDepth { get; }

        /// <summary>
        /// Indicates the range depth of the A-scan window in millimeter.
        /// </summary>
        double RangeInDepth { get; }

        /// <summary>
        /// Indicates the start time of the A-scan window in tenth of nanosecond.
        /// </summary>
        /// <remarks>
        /// This is the value resulting from the START attribute.
        /// </remarks>
        IBoundedValue<double> StartInTime { get; }

        /// <summary>
        /// Indicates the start time of the A-scan window value programmed in datalayer which can slight differ from the real
        /// UT equipment value.
        /// </summary>
        IBoundedValue<long> ProgrammedStartInTime { get; }

        /// <summary>
        /// Indicates the range time of the A-scan window in tenth of nanosecond.
        /// </summary>
        /// <remarks>
        /// This is the value resulting from the END - START attributes.
        /// </remarks>
        IBoundedValue<double> RangeInTime { get; }

        /// <summary>
        /// Indicates the range time of the A-scan window value programmed in datalayer which can slight differ from the real
        /// UT equipment value.
        /// </summary>
        IBoundedValue<long> ProgrammedRangeInTime { get; }

        /// <summary>
        /// Indicates the current value of the scale factor.
        /// </summary>
        int ScaleFactor { get; }

        /// <summary>
        /// Indicates the minimum value the scale factor is allowed to be.
        /// This value is used to limit the scale factor values presented to the operator.
        /// </summary>
        int ScaleFactorMinimum { get; }

        /// <summary>
        /// Indicates the maximum value the scale factor is allowed to be.
        /// This value is used to limit the scale factor values presented to the operator.
        /// </summary>
        int ScaleFactorMaximum { get; }

        /// <summary>
        /// A-scan window programming strategy.
        /// </summary>
        AscanWindowProgrammingStrategy AscanWindowProgrammingStrategy { get; }
    }
}
