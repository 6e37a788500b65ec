/*
 * Builds default gain curves and editors for the capability it was given. To create an editor it
 * finds the target group by ID and the context by ID, which supply the acquisition gain and gain
 * offset the editor is built with.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Capabilities;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    internal class TimeCorrectedGainFactory : ITimeCorrectedGainFactory
    {
        private readonly IEnumerable<IPhasedArrayConventionalContextGroup> _groups;

        private readonly TimeCorrectedGainCapabilities _caps;

        public TimeCorrectedGainFactory(IEnumerable<IPhasedArrayConventionalContextGroup> groups, TimeCorrectedGainCapabilities caps)
        {
            _groups = groups;
            _caps = caps;
        }

        public IReadOnlySizingCurve CreateDefaultCurve(bool isSynchroOnGateI)
        {
            // The default is one (0, 0) point at the capability index with zero delay, which
            // IsEmptyCurve treats as empty.
            return new TimeCorrectedGainCurve(_caps.Index, Enumerable.Repeat(new SizingPoint(0f, 0f), 1));
        }

        public ITimeCorrectedGainCurveEditor CreateEditor(IReadOnlySizingCurve curve, uint targetGroupId, uint targetContextId, double specimentAttenuationFactor)
        {
            // First throws InvalidOperationException when no group has the target ID.
            IPhasedArrayConventionalContextGroup group = _groups.First(g => g.ID == targetGroupId);
            IContext ctx = group.ContextCollection[targetContextId];

            return new TimeCorrectedGainCurveEditor(curve, _caps, group.GroupGain.AcquisitionGain, ctx.GainOffset, specimentAttenuationFactor);
        }

        public Dictionary<uint, ITimeCorrectedGainCurveEditor> CreateEditors(IReadOnlyList<IContext> contexts, uint targetGroupId, double specimenAttenuationFactor)
        {
            Dictionary<uint, ITimeCorrectedGainCurveEditor> editors = new Dictionary<uint, ITimeCorrectedGainCurveEditor>();
            foreach (IContext ctx in contexts)
            {
                // Each context gets an editor over its own curve; Dictionary.Add throws
                // ArgumentException if two contexts share an ID.
                ITimeCorrectedGainCurveEditor editor = CreateEditor(ctx.TimeCorrectedGainCurve.Value, targetGroupId, ctx.ID, specimenAttenuationFactor);
                editors.Add(ctx.ID, editor);
            }
            return editors;
        }
    }
}
