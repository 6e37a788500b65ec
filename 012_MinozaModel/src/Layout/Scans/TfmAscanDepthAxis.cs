/*
 * Maintains a depth axis from the minimum and maximum depth offsets of a TFM computation zone,
 * converted to the distance unit of the current unit system. The constructor computes the axis
 * first and then subscribes to zone changes and to changes of the unit system's Value. Each of
 * those events recomputes the axis. Dispose removes both subscriptions.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Display;
using Minoza.Model.Tool;
using System;
using System.ComponentModel;

namespace Minoza.Model.Layout.Scans
{
    public sealed class TfmAscanDepthAxis : IDisposable
    {
        public INumericProperty<double> Start => _depthAxis.Start;
        public INumericProperty<double> Range => _depthAxis.Range;

        public TfmAscanDepthAxis(ITotalFocusingMethodComputationZone computationZone, IReadOnlyValueProperty<UnitSystem> unitSystem)
        {
            // Either argument may be null; in that case the axis is never updated and keeps its
            // initial unit.
            _unitSystem = unitSystem;
            _computationZone = computationZone;
            UpdateDepthAxis();
            SubscribeToEvents();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        private void SubscribeToEvents()
        {
            if (_computationZone is not null)
                _computationZone.ComputationZoneChanged += OnComputationZoneChanged;
            if (_unitSystem is not null)
                _unitSystem.PropertyChanged += OnUnitSystemChanged;
        }

        private void UnsubscribeFromEvents()
        {
            if (_computationZone is not null)
                _computationZone.ComputationZoneChanged -= OnComputationZoneChanged;
            if (_unitSystem is not null)
                _unitSystem.PropertyChanged -= OnUnitSystemChanged;
        }

        private void UpdateDepthAxis()
        {
            // Without both sources the axis keeps its previous state instead of failing.
            if (_computationZone is null) return;
            if (_unitSystem is null) return;

            var offset = _computationZone.DepthOffsetMinimum.Value;
            // The subtraction uses the raw values, so it relies on the minimum and maximum being
            // expressed in the same unit.
            var range = _computationZone.DepthOffsetMaximum.Value - offset;
            var displayUnit = Units.GetDistanceUnitType(_unitSystem.Value);
            var displayOffset = UnitUtils.Convert(offset, _computationZone.DepthOffsetMinimum.Unit, displayUnit);
            // The range is converted with the maximum's unit and the start with the minimum's
            // unit. For example, depths from 0.005 to 0.045 give a range of 0.04 before
            // conversion.
            var displayRange = UnitUtils.Convert(range, _computationZone.DepthOffsetMaximum.Unit, displayUnit);

            _depthAxis.UpdateUnit(displayUnit, displayOffset, displayRange);
        }

        private void OnComputationZoneChanged()
        {
            UpdateDepthAxis();
        }

        private void OnUnitSystemChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Value triggers a recompute; other property notifications are
            // ignored.
            if (e.PropertyName != nameof(ObservableValue<UnitSystem>.Value))
            {
                return;
            }
            UpdateDepthAxis();
        }

        private readonly ITotalFocusingMethodComputationZone _computationZone;
        private readonly SimpleAxis _depthAxis = new SimpleAxis(UnitType.None);
        private readonly IReadOnlyValueProperty<UnitSystem> _unitSystem;
    }
}
