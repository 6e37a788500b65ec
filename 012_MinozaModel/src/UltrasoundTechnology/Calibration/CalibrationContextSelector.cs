/*
 * Builds a context selector from another selector's available contexts and angle and VPA read-only
 * flags. It copies its own selected context back to that source only while CanUpdateSource is on,
 * and switching the flag on pushes the current context at once.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Configuration;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// This class allow to synchronize a context selector with another context. The source selector can be modified without 
    /// impact on the other including CurrentContext!
    /// </summary>
    internal sealed class CalibrationContextSelector : ContextSelector
    {
        private readonly IContextSelector _sourceContextSelector;
        private bool _canUpdateSource;

        public bool CanUpdateSource
        {
            get { return _canUpdateSource; }
            set
            {
                _canUpdateSource = value;
                // Turning the flag on replays the change handler, so the source catches up with
                // whatever was selected while updates were off; turning it off pushes nothing.
                if (value)
                {
                    OnCurrentContextChanged();
                }
            }
        }

        public CalibrationContextSelector(IContextSelector sourceContextSelector,
            IBusinessPipelineConfigurator calibrationPipelineConfigurator, uint targetGroupId, bool isIdSelectorReadOnly)
            : base(sourceContextSelector.Contexts.AvailableValues, isIdSelectorReadOnly, calibrationPipelineConfigurator,
                targetGroupId)
        {
            _sourceContextSelector = sourceContextSelector;
            IsAngleReadOnly = sourceContextSelector.CurrentContextAngle.IsReadOnly;
            IsVpaReadOnly = sourceContextSelector.CurrentContextVPA.IsReadOnly;
        }

        protected override void OnCurrentContextChanged()
        {
            // While updates are off, the base notification is skipped as well, not just the copy
            // to the source.
            if (!CanUpdateSource)
            {
                return;
            }

            _sourceContextSelector.Contexts.Value = Contexts.Value;
            base.OnCurrentContextChanged();
        }
    }
}
