using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Setup;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// One gate of a whole group: what is set on it is set on the same gate of every context of the
    /// group, and what is read comes from the first context. Its window places the gate in every
    /// context at once.
    /// </summary>
    internal class ContextGroupGate : ContextGate, IInternalContextGroupGate
    {
        private readonly IReadOnlyList<ContextGate> _contextGates;
        private State _state;

        /// <summary>
        /// The context gates must all have the same gate id, one per context in context order.
        /// </summary>
        public ContextGroupGate(
            List<ContextGate> contextGates,
            ConfigurationParameter configParams,
            IDataPipelineScopeFactory pipelineScopeFactory,
            GroupIdentifier groupId,
            List<double> contextRefractedAngles,
            Func<double> getVelocity,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            State state)
            : base(configParams, contextGates.First().ID, groupId, 0, pipelineScopeFactory, setupChangedEventRaiser,
                   configurationType => new GroupCscanWindow(configParams, groupId, contextGates.First().ID, contextRefractedAngles,
                                                             getVelocity, configurationType, pipelineScopeFactory))
        {
            _contextGates = contextGates;
            _state = state;
        }

        /// <summary>
        /// Raised with the gate id and the new value when the gate is enabled or disabled.
        /// </summary>
        public event GatesEnabledChangedHandler EnabledChanged;

        public void OnStateChanged(State state)
        {
            _state = state;
        }

        /// <summary>
        /// Updates the sources of this gate and of the same gate in every context.
        /// </summary>
        public new void UpdateAvailableSynchronizationSources()
        {
            base.UpdateAvailableSynchronizationSources();
            foreach (var gate in _contextGates)
            {
                gate.UpdateAvailableSynchronizationSources();
            }
        }

        /// <inheritdoc />
        public new void UpdateSignalPolarity()
        {
            base.UpdateSignalPolarity();
            foreach (var gate in _contextGates)
            {
                gate.UpdateSignalPolarity();
            }
        }

        /// <inheritdoc />
        public override void UpdateValuesFromDataProgramming()
        {
            NotifyAllValuesChanged();
        }

        /// <summary>
        /// Restores every gate parameter of the backup in one call.
        /// </summary>
        public void ApplyGateBackup(GateBackup gateBackup)
        {
            InternalSetConfigurationType(gateBackup.Configuration, ConfigurationType.IsReadOnly);
            if (gateBackup.IsEnabled)
            {
                InternalSetEnabled();
            }
            else
            {
                InternalSetDisabled();
            }

            SetThreshold(gateBackup.Threshold);
            SetSynchronizationSource(gateBackup.Source);

            if (gateBackup.Configuration == GateConfigurationType.SoundPath)
            {
                CscanWindow.SetInTime(gateBackup.StartInTime, gateBackup.RangeInTime);
            }
            else
            {
                CscanWindow.SetInDepth(gateBackup.StartInDepth, gateBackup.RangeInDepth);
            }

            NotifyAllValuesChanged();
        }

        protected override void SetEnabled(bool value)
        {
            bool wasEnabled = CScanGate.GetGateEnabled(_groupId, ID);
            base.SetEnabled(value);
            NotifyContextGatesChanged();
            if (wasEnabled != value)
            {
                EnabledChanged?.Invoke(ID, value);
            }
        }

        protected override void SetThreshold(double value)
        {
            CScanGate.SetGroupGateThreshold(_groupId, ID, Enumerable.Repeat(value, _contextGates.Count));
            RaiseSetupChanged();
            NotifyContextGatesChanged();
        }

        protected override void SetPeakType(GatePeakType value)
        {
            foreach (uint contextId in ContextIds())
            {
                CScanGate.SetGatePeakType(_groupId, contextId, ID, value);
            }

            RaiseSetupChanged();
            NotifyContextGatesChanged();
        }

        protected override void SetConfigurationType(GateConfigurationType value)
        {
            base.SetConfigurationType(value);
            NotifyContextGatesChanged();
        }

        protected override void SetSynchronizationSource(SynchronizationSource value)
        {
            foreach (uint contextId in ContextIds())
            {
                CScanGate.SetGateSynchronization(_groupId, contextId, ID, value);
            }

            RaiseSetupChanged();
            NotifyContextGatesChanged();
        }

        private IEnumerable<uint> ContextIds()
        {
            return Enumerable.Range(0, _contextGates.Count).Select(i => (uint)i);
        }

        private void NotifyAllValuesChanged()
        {
            NotifyValuesChanged();
            NotifyContextGatesChanged();
        }

        private void NotifyContextGatesChanged()
        {
            foreach (var gate in _contextGates)
            {
                gate.NotifyValuesChanged();
            }
        }
    }
}
