using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Read only interface of A-scan window for context.
    /// </summary>
    public interface IAscanWindowReaderForContext
    {
        /// <summary>
        /// Indicates the total points quantity of the A-scan window on this context.
        /// </summary>
        int PointsQuantity { get; }

        /// <summary>
        /// Indicates the start depth of the A-scan window depending on this context in millimeter.
        /// </summary>
        IBoundedValue<double> StartInDepth { get; }

        /// <summary>
        /// Indicates the start depth of the A-scan window depending on the value programmed in datalayer which can slight differ from the real
        /// UT equipment value. i.e. <see cref="StartInDepth"/> - <see cref="IContext.BeamDelay"/>
        /// </summary>
        IBoundedValue<double> ProgrammedStartInDepth { get; }

        /// <summary>
        /// Indicates the range depth of the A-scan window depending on this context in millimeter.
        /// </summary>
        IBoundedValue<double> RangeInDepth { get; }

        /// <summary>
        ///  Indicates the range depth of the A-scan window depending on the value programmed in datalayer which can slight differ from the real
        /// UT equipment value.
        /// </summary>
        IBoundedValue<double> ProgrammedRangeInDepth { get; }

        /// <summary>
        /// Indicates the start time of the A-scan window depending on this context in microseconds.
        /// </summary>
        IBoundedValue<double> StartInTime { get; }

        /// <summary>
        /// Indicates the start time of the A-scan window depending on the value programmed in datalayer which can slight differ from the real
        /// UT equipment value in microseconds.
        /// </summary>
        double ProgrammedStartInTime { get; }

        /// <summary>
        /// Indicates the range time of the A-scan window depending on this context in microseconds.
        /// </summary>
        IBoundedValue<double> RangeInTime { get; }

        /// <summary>
        /// Indicates the range time of the A-scan window depending on the value programmed in datalayer which can slight differ from the real
        /// UT equipment value in microseconds.
        /// </summary>
        double ProgrammedRangeInTime { get; }
    }
}
