/*
 * Inputs for a wedge delay calibration on one phased-array or conventional context group. They
 * cover the context ids to use, a compensation gain, a C-scan position envelope, and per-context
 * target echo distances.
 */
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.Calibration
{
    public interface IWedgeDelayCalibrationInputs
    {
        IPhasedArrayConventionalContextGroup TargetContextGroup { get; }
        IEnumerable<uint> ContextIds { get; set; }
        IBoundedValue<double> CompensationGain { get; }
        ICScanDataCollectionByContext PositionEnvelope { get; set; }
        /// <summary>
        /// Has no setter, so the three Set methods below are this contract's only way to change the
        /// targets, whether from a true depth, a half path, or a measured time plus distance.
        /// </summary>
        IReadOnlyDictionary<uint, double> TargetEchoDistances { get; }
        bool IsTrueDepthMode { get; }
        double? MeasuredEchoTime { get; }
        void SetTargetDistancesFromTrueDepth(double depth, UnitType unit);
        void SetTargetDistancesFromHalfPath(double distance, UnitType unit);
        void SetTarget(double measuredEchoFullPathTime, double targetEchoDistance);
    }
}
