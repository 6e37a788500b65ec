/*
 * Keeps one FormationVisualization for each group of each device in the bound configuration, and
 * sets their visibility flags when asked. BindToConfiguration first unbinds. It then stores the
 * devices, the aim-palette callback and the scene type, and builds the list. Last, it creates a
 * MultiDeviceGroupQuantityNotifier whose callback, OnGroupsCollectionChanged, disposes the whole
 * list and builds it again. Changed is raised after each build. Visibility is only set when the
 * owner calls UpdateFormationsVisibility.
 */
using System.Collections.Generic;

using BaseUtil.Net.Value.Presentation;

using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class FormationVisualizations : IFormationVisualizations, System.IDisposable
    {
        /// <summary>
        /// Raised only after the list has been built. Clearing on unbind or Dispose does not raise
        /// it.
        /// </summary>
        public event System.Action Changed;
        private readonly List<Minoza.Model.Display.FormationVisualization> _formationVisualizations = new List<Minoza.Model.Display.FormationVisualization>();
        private IInternalDevices _devices;
        private System.Action _updateAimPaletteVisibility;
        private MultiDeviceGroupQuantityNotifier _multiDeviceGroupQuantityNotifier;
        private SceneType _sceneType;

        /// <summary>
        /// Items and InternalItems expose the same list: one through the public interface type, the
        /// other through the concrete type.
        /// </summary>
        public IReadOnlyList<Minoza.Model.Display.IFormationVisualization> Items => _formationVisualizations;
        public IReadOnlyList<Minoza.Model.Display.FormationVisualization> InternalItems => _formationVisualizations;

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        public void BindToConfiguration(IInternalDevices devices, System.Action updateAimPaletteVisibility, SceneType sceneType)
        {
            // Unbinding first disposes the earlier visualizations and notifier. Without it, a
            // rebind would add to the old items and leave two notifiers able to trigger rebuilds.
            UnbindFromConfiguration();
            _devices = devices;
            _updateAimPaletteVisibility = updateAimPaletteVisibility;
            _sceneType = sceneType;
            InitializeFormationVisualizations();
            // Created after the first build, so the initial list comes from the direct call above
            // and later group changes come through this callback.
            _multiDeviceGroupQuantityNotifier = new MultiDeviceGroupQuantityNotifier(devices, OnGroupsCollectionChanged);
        }

        public void UnbindFromConfiguration()
        {
            ClearFormationVisualization();
            _multiDeviceGroupQuantityNotifier?.Dispose();
            _multiDeviceGroupQuantityNotifier = null;
            // _devices and _sceneType are left as they are. Only a new bind replaces them.
            _updateAimPaletteVisibility = null;
        }

        /// <summary>
        /// Update the visibility of visualizations.
        /// </summary>
        public void UpdateFormationsVisibility(bool isAllGroupsVisible, IGroup currentGroup, bool displayFormationsVisualizations, bool displayConventionalRayTracing, Perspective perspective)
        {
            foreach (
                var group in
                _formationVisualizations)
            {
                var formationGroup = group.Group;
                var isCurrentGroup = (currentGroup == formationGroup);

                // Any null link in this chain yields false, so a group lacking conventional
                // settings counts as not conventional.
                var isConventional = formationGroup?.FormationSettings?.Conventional?.Value?.InspectionTechnique?.Value == InspectionTechnique.Standard;

                // For example, take a conventional group with formations off, ray tracing on and
                // isAllGroupsVisible false. It is visible when it is the current group and hidden
                // otherwise.
                group.IsVisible = (displayFormationsVisualizations || (isConventional && displayConventionalRayTracing)) &&
                                  (isAllGroupsVisible || isCurrentGroup);

                var allowTfmAimViz = perspective == Perspective.Top || perspective == Perspective.Side;

                // The aim ignores isAllGroupsVisible and the conventional ray-tracing option. It
                // shows only for the current group, in top or side perspective, with formations
                // on.
                group.TotalFocusingMethodVisualization.IsAimVisible = displayFormationsVisualizations && allowTfmAimViz && isCurrentGroup;
            }
        }

        /// <summary>
        /// Initialize, for each group defined in the formations visualization panel context.
        /// </summary>
        private void InitializeFormationVisualizations()
        {
            //Create new ones.
            foreach (var device in _devices.InternalItems)
            {
                foreach (var group in device.InternalGroups.GetAsInternalGroupCollection())
                {
                    // Each item receives the callback and scene type stored by
                    // BindToConfiguration, so these fields must be set before this method runs.
                    var formationVisualization = new Minoza.Model.Display.FormationVisualization(group, true, _updateAimPaletteVisibility, _sceneType);
                    _formationVisualizations.Add(formationVisualization);
                }
            }
            Changed?.Invoke();
        }

        /// <summary>
        /// Removes every element from the collection.
        /// </summary>
        private void ClearFormationVisualization()
        {
            foreach (var formationsVisualization in _formationVisualizations)
            {
                // Each item is disposed before the list is emptied, so removed visualizations do
                // not linger.
                formationsVisualization?.Dispose();
            }
            _formationVisualizations.Clear();
        }

        private void OnGroupsCollectionChanged()
        {
            // The whole list is rebuilt rather than compared. Flags that
            // UpdateFormationsVisibility set on the old items are not carried over to the new
            // ones.
            ClearFormationVisualization();
            InitializeFormationVisualizations();
        }
    }
}
