using BaseUtil.Net.Lock;
using Minoza.BusinessCore.Calibration;
using Minoza.Model;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Collection of BeamConfigurations.
    /// </summary>
    internal interface IInternalBeamsCollections : IBeamsCollections
    {
        /// <summary>
        ///  Notification lock
        /// </summary>
        NotificationLock NotificationLock { get; }

        /// <summary>
        ///  Gets the current application state
        /// </summary>
        State CurrentState { get; }

        /// <summary>
        ///  Gets the internal calibration state
        /// </summary>
        ICalibrationState CalibrationState { get; }

        /// <summary>
        /// Gets the internal A-Scan window.
        /// </summary>
        IAScanWindow InternalAScanWindow { get; }
    }
}
