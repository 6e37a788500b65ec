using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// C-scan extraction window of a gate. Time is in tenths of a nanosecond and depth in mm.
    /// </summary>
    public interface ICscanWindow
    {
        /// <summary>
        /// Depth and time properties describe the same window, so setting one form updates the
        /// other.
        /// </summary>
        IBoundedValue<double> StartInDepth { get; }
        IBoundedValue<double> RangeInDepth { get; }

        IBoundedValue<long> StartInTime { get; }
        IBoundedValue<long> RangeInTime { get; }

        /// <summary>
        /// All value are set in time (startInTime, rangeInTime are integer ten(1/!0 of nanosecond)
        /// if new value is out of range clipping will be made and validation will infrm for clipping
        /// </summary>
        /// <param name="startInTenthOfns">start in ten th of nanosecond int time</param>
        /// <param name="rangeInTenthOfns">range in ten th of nanosecond int time</param>       
        void SetInTime(long startInTenthOfns, long rangeInTenthOfns);

        /// <summary>
        /// All value are in depth mm
        /// if new value is out of range clipping will be made and validation will infrm for clipping
        /// </summary>
        /// <param name="startInDepthmm">start in mm startIndepth</param>
        /// <param name="rangeInDepthmm">range in mm</param>     
        void SetInDepth(double startInDepthmm, double rangeInDepthmm);
    }
}
