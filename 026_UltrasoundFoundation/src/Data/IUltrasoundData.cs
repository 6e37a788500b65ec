/*
 * Common stamp for ultrasound data: a configuration number, a cycle ID and published time stamps.
 */
using System; // obsolete

namespace UltrasoundFoundation.Data
{
    [Obsolete("Move this elsewhere if you need it.")]    
    public interface IUltrasoundData
    {
        ulong ConfigurationNumber { get; }
        ulong CycleID { get; }
        TimeStamps PublishedTimeStamps { get; }
    }
}
