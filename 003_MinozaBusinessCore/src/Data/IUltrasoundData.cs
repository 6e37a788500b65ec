/*
 * Common base for ultrasound data: configuration number, cycle id and publication time stamps.
 */
using BaseUtil.Net.Data;
using UltrasoundFoundation.Data;

namespace Minoza.BusinessCore.Data
{
    public interface IUltrasoundData
    {
        ulong ConfigurationNumber { get; }
        ulong CycleID { get; }
        TimeStamps PublishedTimeStamps { get; }
    }
}
