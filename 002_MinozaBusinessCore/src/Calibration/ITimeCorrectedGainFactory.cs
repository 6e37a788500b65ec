using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    public interface ITimeCorrectedGainFactory
    {
        IReadOnlySizingCurve CreateDefaultCurve(bool isSynchroOnGateI);

        ITimeCorrectedGainCurveEditor CreateEditor(IReadOnlySizingCurve curve, uint targetGroupId, uint targetContextId, double specimentAttenuationFactor);

        /// <summary>
        /// Returns one editor per uint key, built from the given contexts.
        /// </summary>
        Dictionary<uint, ITimeCorrectedGainCurveEditor> CreateEditors(IReadOnlyList<IContext> contexts, uint targetGroupId, double specimenAttenuationFactor);
    }
}
