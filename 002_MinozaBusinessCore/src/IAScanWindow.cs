using Minoza.BusinessCore.Programming;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Read and write IAscanWindow interface.
    /// </summary>
    public interface IAScanWindow : IAscanWindowReader
    {
        /// <summary>
        /// Indicates whether the <see cref="IAScanWindow"/> fields can be set.
        /// </summary>
        IObservableValue<bool> CanBeSet { get; }
        /// <summary>
        /// Set the parameters in time.
        /// </summary>
        /// <param name="startInTenthOfns">Start in time in tenth of nanoseconds.</param>
        /// <param name="rangeInTenthOfns">Range in time in tenth of nanoseconds.</param>
        /// <param name="scaleFactor">Compliant scale factor to set on A-scan window.</param>
        /// <param name="dstAscan"> Contains the amount of point programmed in the datalayer.</param>
        void SetInTime(double startInTenthOfns, double rangeInTenthOfns, int scaleFactor, IDataLayerAScanConfiguration dstAscan = null);
        /// <summary>
        /// Set the parameters in distance.
        /// </summary>
        /// <param name="startInDepthmm">Start in distance in millimeter.</param>
        /// <param name="rangeInDepthmm">Range in distance in millimeter.</param>
        /// <param name="referenceAngle">Reference angle, required to convert the transition in time.</param>
        /// <param name="scaleFactor">Compliant scale factor to set on A-scan window.</param>
        /// <remarks>
        /// Depending on the A-scan window configuration strategy, the hardware time or distance range will be set.
        /// </remarks>
        void SetInTime(double startInDepthmm, double rangeInDepthmm, double referenceAngle, int scaleFactor);
        /// <summary>
        /// Set proper compliant scale factor for current A-scan window.
        /// </summary>
        void SetDefaultComplianceScaleFactor();
        /// <summary>
        /// Extends the functionality of the A-Scan Window with TOFD specific features.
        /// </summary>
        /// <param name="group">Group that will be configured for TOFD.</param>
        void ConfigureForTofd(IPhasedArrayConventionalContextGroup group);
        /// <summary>
        /// Raise default numerical values changed.
        /// </summary>
        /// Start in depth is based on wedge delay. If wedge delay is changed start in depth will be changed by the same value.
        /// Notify that start changed
        void NotifyStartChanged();
    }
}
