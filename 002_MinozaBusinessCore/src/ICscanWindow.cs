using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// C-scan window read and write interface
    /// </summary>
    public interface ICscanWindow
    {
        /// <summary>
        /// Start in distance of the C-scan window.
        /// </summary>
        IBoundedValue<double> StartInDepth { get; }

        /// <summary>
        /// Range in distance of the C-scan window.
        /// </summary>
        IBoundedValue<double> RangeInDepth { get; }

        /// <summary>
        /// Start in time of the C-scan window.
        /// </summary>
        IBoundedValue<double> StartInTime { get; }

        /// <summary>
        /// Range in time of the C-scan window.
        /// </summary>
        IBoundedValue<double> RangeInTime { get; }

        /// <summary>
        /// Sets the start and the range in time->in millimeter.
        /// </summary>
        /// <param name="startInTenthOfns">start in tenth of nanoseconds to use for calculation</param>
        /// <param name="rangeInTenthOfns">range in tenth of nanoseconds to use for calculation</param>
        void SetInTime(double startInTenthOfns, double rangeInTenthOfns);

        /// <summary>
        /// Sets the start and the range in depth.
        /// </summary>
        /// <param name="startInDepthmm">start in millimeter</param>
        /// <param name="rangeInDepthmm">range in millimeter</param>
        void SetInDepth(double startInDepthmm, double rangeInDepthmm);
    }
}
