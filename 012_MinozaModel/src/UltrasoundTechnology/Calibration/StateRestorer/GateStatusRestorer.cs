using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.Alarm;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer
{
    /// <summary>
    /// Keeps the synchronization and the enabled state of the gates of a group, and the alarms
    /// that depend on them, at construction; Restore writes back those that can be written.
    /// </summary>
    internal sealed class GateStatusRestorer : IStateRestorer
    {
        private readonly List<Tuple<IGate, GateSynchronizationType, bool>> _gateStatuses;
        private readonly IInternalAlarmSelection _alarmSelection;
        private readonly List<AlarmSetup> _alarmSetups;

        public GateStatusRestorer(IGroup group, IInternalAlarmSelection alarmSelection)
        {
            if (group == null) throw new ArgumentNullException(nameof(group));
            _alarmSelection = alarmSelection;
            _gateStatuses = group.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor
                .GetCurrentGateSelector().AvailableValues
                .Select(gate => Tuple.Create(gate, gate.SynchronizationType.Value, gate.IsEnabled.Value))
                .ToList();
            _alarmSetups = _alarmSelection?.ExtractSetup();
        }

        public void Restore()
        {
            // Synchronizations first: whether a gate can be enabled depends on them.
            foreach (var gateStatus in _gateStatuses.Where(status => !status.Item1.SynchronizationType.IsReadOnly))
                gateStatus.Item1.SynchronizationType.Value = gateStatus.Item2;

            foreach (var gateStatus in _gateStatuses.Where(status => !status.Item1.IsEnabled.IsReadOnly))
                gateStatus.Item1.IsEnabled.Value = gateStatus.Item3;

            if (_alarmSetups != null)
                _alarmSelection.ApplySetup(_alarmSetups);
        }
    }
}
