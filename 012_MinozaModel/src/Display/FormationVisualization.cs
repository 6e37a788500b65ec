/*
 * Keeps the display state of one formation group: its visibility, and whether it is shown as
 * phased-array/conventional or as total focusing method (TFM). The constructor takes the starting
 * type from the group's formation type, builds both visualizations, and registers a trigger on
 * that formation type. Each later change moves contexts between the two visualizations and then
 * updates CurrentType, which raises its event and the aim palette callback. The non-TFM
 * visualization and the trigger are kept in one composite that Dispose releases.
 */
using System;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Display
{
    internal sealed class FormationVisualization : IInternalFormationVisualization
    {
        private readonly IInternalGroup _group;
        private readonly TotalFocusingMethodVisualization _totalFocusingMethodVisualization;
        private readonly Action _updateAimPaletteVisibility;

        private bool _isVisible;
        private VisualizationType _visualizationType;

        public event Action IsVisibleChanged;

        public event Action CurrentTypeChanged;

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Setting the same value again raises no event.
                if (value == _isVisible)
                {
                    return;
                }

                _isVisible = value;
                IsVisibleChanged?.Invoke();
            }
        }

        public VisualizationType CurrentType {
            get { return _visualizationType; }
            private set
            {
                // Listeners hear only real changes; CurrentTypeChanged fires before the aim
                // palette callback, which may be null.
                if (_visualizationType == value)
                {
                    return;
                }

                _visualizationType = value;

                CurrentTypeChanged?.Invoke();
                _updateAimPaletteVisibility?.Invoke();
            }
        }

        public IGroup Group
        {
            get { return _group; }
        }

        public ITotalFocusingMethodVisualization TotalFocusingMethodVisualization
        {
            get { return _totalFocusingMethodVisualization; }
        }

        /// <summary>
        /// The explicit implementation returns the same instance as the internal property, typed as
        /// the public interface.
        /// </summary>
        IPhasedArrayConventionalVisualization IFormationVisualization.PhasedArrayConventionalVisualization
        {
            get { return PhasedArrayConventionalVisualization; }
        }

        internal PhasedArrayConventionalVisualization PhasedArrayConventionalVisualization { get; }

        public IInternalGroup InternalGroup
        {
            get { return _group; }
        }

        private readonly DisposableComposite _disposables = new DisposableComposite();

        public FormationVisualization(IInternalGroup group, bool isVisible, Action updateAimPaletteVisibility, SceneType sceneType)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            _group = group;
            _isVisible = isVisible;
            _updateAimPaletteVisibility = updateAimPaletteVisibility;
            // Set on the field, so no change event or palette callback is raised during
            // construction; an unmapped formation type throws here.
            _visualizationType = FormationTypeToVisualizationType(group.FormationSettings.Type.Value);

            // The TFM visualization is created first; the non-TFM one receives this object and
            // starts with the group's current contexts, whatever the starting type.
            _totalFocusingMethodVisualization = CreateTfmVisualization();
            PhasedArrayConventionalVisualization = CreateNonTfmVisualization(sceneType);

            CreateFormationTypeObserver(group);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        private TotalFocusingMethodVisualization CreateTfmVisualization()
        {
            return new TotalFocusingMethodVisualization(_group.InternalFormationSettings);
        }

        private PhasedArrayConventionalVisualization CreateNonTfmVisualization(SceneType sceneType)
        {
            var nonTfmVisualization = new PhasedArrayConventionalVisualization(this, sceneType);
            nonTfmVisualization.UpdateContexts(_group.InternalContexts);
            _disposables.Add(nonTfmVisualization);
            return nonTfmVisualization;
        }

        private void CreateFormationTypeObserver(IInternalGroup group)
        {
            // The trigger is set to call OnFormationTypeChanged for the group's formation type;
            // adding it to _disposables ties its lifetime to Dispose.
            var trigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(group.InternalFormationSettings.Type, OnFormationTypeChanged);
            _disposables.Add(trigger);
        }

        private void OnFormationTypeChanged(FormationType formationType)
        {
            var visualizationType = FormationTypeToVisualizationType(formationType);
            // Switching to TFM clears the non-TFM contexts before the TFM visualization updates;
            // switching away updates TFM first and only then gives the group's contexts back to
            // the non-TFM side.
            if (visualizationType == VisualizationType.TotalFocusingMethod)
            {
                PhasedArrayConventionalVisualization.UpdateContexts(null);
                _totalFocusingMethodVisualization.UpdateFormationType();
            }
            else
            {
                _totalFocusingMethodVisualization.UpdateFormationType();
                PhasedArrayConventionalVisualization.UpdateContexts(_group.InternalContexts);
            }

            // Set last, so CurrentTypeChanged listeners see both visualizations already updated.
            CurrentType = visualizationType;
        }

        private static VisualizationType FormationTypeToVisualizationType(FormationType formationType)
        {
            // Eight formation types share the phased-array/conventional display, e.g. Sectorial
            // gives PhasedArrayConventional; only TotalFocusingMethod maps to the TFM display, and
            // any other value throws ArgumentOutOfRangeException.
            switch (formationType)
            {
                case FormationType.Linear:
                case FormationType.Sectorial:
                case FormationType.Custom:
                case FormationType.Conventional:
                case FormationType.CouplingCheck:
                case FormationType.LinearAtZero:
                case FormationType.Compound:
                case FormationType.LateralSectorial:
                    return VisualizationType.PhasedArrayConventional;
                case FormationType.TotalFocusingMethod:
                    return VisualizationType.TotalFocusingMethod;
                default:
                    throw new ArgumentOutOfRangeException("formationType");
            }
        }
    }
}
