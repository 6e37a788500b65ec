using UltrasoundFoundation.Data;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Represent the interface of an Ultrasound point of data
    /// </summary>
    public interface IUltrasoundData
    {
        /// <summary>
        /// The used configuration number
        /// </summary>
        ulong ConfigurationNumber { get; }

        /// <summary>
        /// The received cycle ID
        /// </summary>
        ulong CycleID { get; }

        /// <summary>
        /// Gets it's time stamps data.
        /// </summary>
        TimeStamps PublishedTimeStamps { get; }
    }
}
