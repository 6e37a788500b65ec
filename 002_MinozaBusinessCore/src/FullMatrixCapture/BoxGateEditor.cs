/*
 * Presents gate A or gate B of the currently selected group as bindable properties: enabled flag,
 * threshold, depth bounds and index bounds. Every property reads and writes through lambdas that
 * dereference the _boxGate field at call time, so replacing _boxGate points all six properties at
 * another gate without rebuilding them. The gate is resolved by UpdateGate in the constructor and
 * again on each retarget. Retargeting happens through SetGateId or when the group selector's Value
 * changes to a TFM group. Both paths then run UpdateGate, recolour and notify every property, in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    public sealed class BoxGateEditor : IBoxGateEditor, IDisposable
    {
        private readonly SimpleValueProperty<bool> _enabled;
        private readonly SimpleNumericProperty<double> _threshold;
        private readonly SimpleNumericProperty<double> _depthStart;
        private readonly SimpleNumericProperty<double> _depthEnd;
        private readonly SimpleNumericProperty<double> _indexStart;
        private readonly SimpleNumericProperty<double> _indexEnd;
        private readonly IReadOnlyValueProperty<IGroup> _groupSelector;
        private readonly IReadOnlyList<IContextGroup> _businessGroups;
        /// <summary>
        /// Target of every getter and setter below; becomes null when the selected group is not an
        /// IInternalTotalFocusingMethodContextGroup.
        /// </summary>
        private IEditableBoxGate _boxGate;
        /// <summary>
        /// Picks which gate of the group is edited: GateID.B selects gate B, any other value
        /// selects gate A.
        /// </summary>
        private GateID _gateId;

        public IValueProperty<bool> Enabled { get { return _enabled; } }
        public INumericProperty<double> Threshold { get { return _threshold; } }
        public INumericProperty<double> DepthStart { get { return _depthStart; } }
        public INumericProperty<double> DepthEnd { get { return _depthEnd; } }
        public INumericProperty<double> IndexStart { get { return _indexStart; } }
        public INumericProperty<double> IndexEnd { get { return _indexEnd; } }

        public BoxGateEditor(IReadOnlyValueProperty<IGroup> groupSelector, IReadOnlyList<IContextGroup> businessGroups, GateID gateId, UnitSystem unitSystem)
        {
            _groupSelector = groupSelector;
            _businessGroups = businessGroups;
            _gateId = gateId;

            // Resolves _boxGate before the properties are built, so they have a gate to read as
            // soon as they are queried.
            UpdateGate();

            var unitParameters = GetUnitParameters(unitSystem);
            var color = GetColor();

            // Setters reach sibling properties through fields read only when a setter runs, so the
            // creation order here does not matter.
            _enabled = InitializeEnabled(color);
            _threshold = InitializeThreshold(color);
            _depthStart = InitializeDepthStart(unitParameters, color);
            _depthEnd = InitializeDepthEnd(unitParameters, color);
            _indexStart = InitializeIndexStart(unitParameters, color);
            _indexEnd = InitializeIndexEnd(unitParameters, color);

            // Subscribed last, so a selector change cannot reach the handler before all six
            // properties exist.
            _groupSelector.PropertyChanged += OnGroupSelectorPropertyChanged;
        }

        public void Dispose()
        {
            _groupSelector.PropertyChanged -= OnGroupSelectorPropertyChanged;
        }

        public void SetGateId(GateID gateId)
        {
            // Same gate id means no retarget and no change notifications.
            if (gateId == _gateId)
            {
                return;
            }

            _gateId = gateId;
            UpdateGate();
            UpdateColor();
            NotifyAll();
        }

        private void NotifyAll()
        {
            _enabled.NotifyAllPropertyChanged();
            _threshold.NotifyAllPropertyChanged();
            _depthStart.NotifyAllPropertyChanged();
            _depthEnd.NotifyAllPropertyChanged();
            _indexStart.NotifyAllPropertyChanged();
            _indexEnd.NotifyAllPropertyChanged();
        }

        #region Initializers --------------------------------------------------------------------------------------------

        /// <summary>
        /// Enabled is never read-only. Writing it re-raises value and read-only notifications on
        /// the five other properties, because their read-only state derives from _boxGate.Enabled.
        /// </summary>
        private SimpleValueProperty<bool> InitializeEnabled(Color color)
        {
            return new SimpleValueProperty<bool>(
                getter: () => _boxGate.Enabled,
                setter: value =>
                {
                    _boxGate.Enabled = value;
                    _threshold.NotifyValuePropertyChanged();
                    _depthStart.NotifyValuePropertyChanged();
                    _depthEnd.NotifyValuePropertyChanged();
                    _indexStart.NotifyValuePropertyChanged();
                    _indexEnd.NotifyValuePropertyChanged();

                    _threshold.NotifyIsReadonlyPropertyChanged();
                    _depthStart.NotifyIsReadonlyPropertyChanged();
                    _depthEnd.NotifyIsReadonlyPropertyChanged();
                    _indexStart.NotifyIsReadonlyPropertyChanged();
                    _indexEnd.NotifyIsReadonlyPropertyChanged();
                },
                isReadonlyGetter: () => false,
                color: color);
        }

        /// <summary>
        /// After each write the paired DepthEnd is re-notified so it is read again. The index pair
        /// uses the same pattern. The inline read-only lambda matches IsControlReadonly.
        /// </summary>
        private SimpleNumericProperty<double> InitializeDepthStart(UnitParameters<double> unitParameters, Color color)
        {
            return new SimpleNumericProperty<double>(
                getter: () => _boxGate.DepthStart,
                setter: (value) =>
                {
                    _boxGate.DepthStart = value;
                    _depthEnd.NotifyValuePropertyChanged();
                },
                minimumGetter: () => _boxGate.MinimumDepthStart,
                maximumGetter: () => _boxGate.MaximumDepthStart,
                isReadonlyGetter: () => _boxGate.Enabled == false,
                unitParameters: unitParameters,
                color: color);
        }

        private SimpleNumericProperty<double> InitializeDepthEnd(UnitParameters<double> unitParameters, Color color)
        {
            return new SimpleNumericProperty<double>(
                getter: () => _boxGate.DepthEnd,
                setter: (value) =>
                {
                    _boxGate.DepthEnd = value;
                    _depthStart.NotifyValuePropertyChanged();
                },
                minimumGetter: () => _boxGate.MinimumDepthEnd,
                maximumGetter: () => _boxGate.MaximumDepthEnd,
                isReadonlyGetter: IsControlReadonly,
                unitParameters: unitParameters,
                color: color);
        }

        /// <summary>
        /// Index bounds also lock while BindIndexToZone is set (see IsIndexControlReadonly).
        /// Writing IndexStart re-notifies IndexEnd.
        /// </summary>
        private SimpleNumericProperty<double> InitializeIndexStart(UnitParameters<double> unitParameters, Color color)
        {
            return new SimpleNumericProperty<double>(
                getter: () => _boxGate.IndexStart,
                setter: (value) =>
                {
                    _boxGate.IndexStart = value;
                    _indexEnd.NotifyValuePropertyChanged();
                },
                minimumGetter: () => _boxGate.MinimumIndexStart,
                maximumGetter: () => _boxGate.MaximumIndexStart,
                isReadonlyGetter: IsIndexControlReadonly,
                unitParameters: unitParameters,
                color: color);
        }

        private SimpleNumericProperty<double> InitializeIndexEnd(UnitParameters<double> unitParameters, Color color)
        {
            return new SimpleNumericProperty<double>(
                getter: () => _boxGate.IndexEnd,
                setter: (value) =>
                {
                    _boxGate.IndexEnd = value;
                    _indexStart.NotifyValuePropertyChanged();
                },
                minimumGetter: () => _boxGate.MinimumIndexEnd,
                maximumGetter: () => _boxGate.MaximumIndexEnd,
                isReadonlyGetter: IsIndexControlReadonly,
                unitParameters: unitParameters,
                color: color);
        }

        /// <summary>
        /// Threshold always uses percent unit parameters, whatever the unit system, and its setter
        /// notifies no other property.
        /// </summary>
        private SimpleNumericProperty<double> InitializeThreshold(Color color)
        {
            return new SimpleNumericProperty<double>(
                getter: () => _boxGate.Threshold,
                setter: (value) => { _boxGate.Threshold = value; },
                minimumGetter: () => _boxGate.MinimumThreshold,
                maximumGetter: () => _boxGate.MaximumThreshold,
                isReadonlyGetter: IsControlReadonly,
                unitParameters: DefaultUnitParameters.GetStandardPercentParameters(),
                color: color);
        }

        /// <summary>
        /// For example, Enabled true with BindIndexToZone true gives read-only, and Enabled false
        /// gives read-only whatever the binding.
        /// </summary>
        private bool IsIndexControlReadonly()
        {
            return !_boxGate.Enabled || _boxGate.BindIndexToZone;
        }

        private bool IsControlReadonly()
        {
            return _boxGate.Enabled == false;
        }

        #endregion

        /// <summary>
        /// Evaluated once in the constructor, so later unit-system changes do not reach this
        /// editor. Imperial gets inch parameters (resolution 4, step 0.05), and every other value
        /// gets millimetres.
        /// </summary>
        private static UnitParameters<double> GetUnitParameters(UnitSystem unitSystem)
        {
            if (unitSystem == UnitSystem.Imperial)
            {
                return DefaultUnitParameters.GetStandardInchParameters(resolution: 4, increment: 0.05);
            }

            return DefaultUnitParameters.GetStandardMillimetersParameters();
        }

        /// <summary>
        /// Colour depends only on _gateId, so it is recomputed on retarget through UpdateColor.
        /// </summary>
        private Color GetColor()
        {
            return UltrasoundColors.GetColor(_gateId);
        }

        private void UpdateGate()
        {
            // Precondition: a group must be selected, because Value is dereferenced without a null
            // check.
            var groupId = _groupSelector.Value.ID;
            // The result is null when no business group has this ID or the match is not the
            // internal TFM type.
            var group = _businessGroups.FirstOrDefault(g => g.ID == groupId) as IInternalTotalFocusingMethodContextGroup;

            // Detaches from the previous gate first, so a gate that is no longer edited stops
            // refreshing Enabled.
            if (_boxGate != null)
            {
                _boxGate.ActivationChanged -= OnBoxGateActivationChanged;
            }

            if (_gateId == GateID.B)
            {
                _boxGate = group?.EditableBoxGateB;
            }
            else
            {
                _boxGate = group?.EditableBoxGateA;
            }

            if (_boxGate != null)
            {
                _boxGate.ActivationChanged += OnBoxGateActivationChanged;
            }
        }

        /// <summary>
        /// Only Enabled is refreshed when activation changes. The other properties keep their last
        /// notified state until they are queried again.
        /// </summary>
        private void OnBoxGateActivationChanged()
        {
            _enabled.NotifyAllPropertyChanged();
        }

        private void UpdateColor()
        {
            var color = GetColor();
            _enabled.Color = color;
            _threshold.Color = color;
            _indexStart.Color = color;
            _indexEnd.Color = color;
            _depthStart.Color = color;
            _depthEnd.Color = color;
        }

        private void OnGroupSelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to a change of the selected group itself, not to other selector
            // properties.
            if (e.PropertyName != nameof(_groupSelector.Value))
            {
                return;
            }

            if (_groupSelector?.Value == null)
            {
                return;
            }

            if (_businessGroups == null)
            {
                return;
            }

            // Selecting a non-TFM group leaves the editor on its previous gate and raises nothing.
            if (_groupSelector.Value.GroupTechnology.Value != Technology.TotalFocusingMethod)
            {
                return;
            }

            // The gate id comes from the newly selected group's CurrentGateId, replacing whatever
            // SetGateId last set.
            _gateId = _groupSelector.Value.CurrentGateId;
            UpdateGate();
            UpdateColor();
            NotifyAll();
        }
    }
}
