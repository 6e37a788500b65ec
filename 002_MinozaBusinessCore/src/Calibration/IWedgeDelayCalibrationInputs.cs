using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// The inputs required to compute the sensitivity calibration.
    /// </summary>
    public interface IWedgeDelayCalibrationInputs
    {
        /// <summary>
        /// Gets the target context group to which the calibration will apply.
        /// </summary>
        IPhasedArrayConventionalContextGroup TargetContextGroup { get; }

        /// <summary>
        /// Gets the context IDs that are to be taken into consideration for the calibration.
        /// If this property is null, all contexts are considered.
        /// </summary>
        IEnumerable<uint> ContextIds { get; set; }

        /// <summary>
        /// Gets the compensation gain.
        /// </summary>
        IBoundedValue<double> CompensationGain { get; }

        /// <summary>
        /// Gets the RF envelope from the pulse echo.
        /// </summary>
        ICScanDataCollectionByContext PositionEnvelope { get; set; }

        /// <summary>
        /// Set the target Echo Distance for all contexts
        /// </summary>
        IReadOnlyDictionary<uint, double> TargetEchoDistances { get; }

        /// <summary>
        /// True when targets were set from true depth rather than half path.
        /// </summary>
        bool IsTrueDepthMode { get; }

        /// <summary>
        /// Null until a target echo time has been measured.
        /// </summary>
        double? MeasuredEchoTime { get; }

        /// <summary>
        /// Sets every context's target from a true depth in the given unit.
        /// </summary>
        void SetTargetDistancesFromTrueDepth(double depth, UnitType unit);

        /// <summary>
        /// Sets every context's target from a half path in the given unit.
        /// </summary>
        void SetTargetDistancesFromHalfPath(double distance, UnitType unit);

        /// <summary>
        /// Sets a single target from a measured full path time.
        /// </summary>
        void SetTarget(double measuredEchoFullPathTime, double targetEchoDistance);
    }
}
