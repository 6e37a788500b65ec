using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Builds time-corrected gain curves and the editors that change them on a group's contexts.
    /// </summary>
    public interface ITimeCorrectedGainFactory
    {
        /// <summary>
        /// Apply the default curve definition on the current element connected on this connector.
        /// </summary>
        /// <param name="isSynchroOnGateI">
        /// Indicates if synchro is done on Gate I, thus resulting in a Gate I gain based curve
        /// or if synchro is done on A-scan, thus resulting in a A-scan gain based curve.
        /// </param>
        IReadOnlySizingCurve CreateDefaultCurve(bool isSynchroOnGateI);
        /// <summary>
        /// The editor targets one context of one group and takes the specimen attenuation factor.
        /// </summary>
        ITimeCorrectedGainCurveEditor CreateEditor(IReadOnlySizingCurve curve, uint targetGroupId, uint targetContextId, double specimentAttenuationFactor);
        /// <summary>
        /// Returns one editor per context, keyed by a uint, all targeting the same group.
        /// </summary>
        Dictionary<uint, ITimeCorrectedGainCurveEditor> CreateEditors(IReadOnlyList<IContext> contexts, uint targetGroupId, double specimenAttenuationFactor);

    }
}
