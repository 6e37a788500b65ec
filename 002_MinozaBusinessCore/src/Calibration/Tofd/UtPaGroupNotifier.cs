/*
 * Raises change notifications on a group after its A-scan start, beam delay or pipeline
 * configuration has been written through data programming. This lets listeners of the first
 * context, of the group window and of the pipeline re-read those values.
 */
using System.Linq;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Calibration.Tofd
{
    internal class UtPaGroupNotifier : IUtPaGroupNotifier
    {
        private readonly IPhasedArrayConventionalContextGroup _group;

        public UtPaGroupNotifier(IPhasedArrayConventionalContextGroup group)
        {
            _group = group;
        }

        public void NotifyStart()
        {
            // Only the first context is notified. The casts need these values to be
            // BoundedValue<double> at run time, and any other type throws InvalidCastException.
            IContext context = _group.Contexts.First();
            ((BoundedValue<double>)context.AscanWindow.ProgrammedStartInDepth).NotifyValuePropertyChanged();
            ((BoundedValue<double>)context.AscanWindow.StartInDepth).NotifyValuePropertyChanged();
            ((BoundedValue<double>)context.AscanWindow.StartInTime).NotifyValuePropertyChanged();
            // The group-level window is told after the context values, so its listeners see the
            // per-context values already announced.
            _group.AScanWindow.NotifyStartChanged();
        }

        public void NotifyBeamDelay()
        {
            _group.Contexts.First().RaiseBeamDelayChanged();
        }

        public void NotifyPipeline()
        {
            _group.ForceNotifyPipelineConfigurationChanged();
        }
    }
}
