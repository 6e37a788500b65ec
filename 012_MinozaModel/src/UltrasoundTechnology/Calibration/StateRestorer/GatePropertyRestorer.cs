using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer
{
    /// <summary>
    /// Keeps the settings of the gates of a group at construction; Restore writes back those that
    /// can be written and have changed (a gate left untouched raises no change), the
    /// synchronization and configuration before the positions they govern.
    /// </summary>
    internal sealed class GatePropertyRestorer : IStateRestorer
    {
        private readonly List<Action> _restoreActions = new List<Action>();

        public GatePropertyRestorer(IGroup group)
        {
            if (group == null) throw new ArgumentNullException(nameof(group));

            foreach (var gate in group.Gates ?? Enumerable.Empty<IGate>())
            {
                Keep(gate.SynchronizationType);
                Keep(gate.ConfigurationType);
                Keep(gate.EventType);
                Keep(gate.PeakType);
                Keep(gate.SignalPolarity);
                Keep(gate.Start);
                Keep(gate.Width);
                Keep(gate.Threshold);
                Keep(gate.IsEnabled);
            }
        }

        public void Restore()
        {
            foreach (var restoreAction in _restoreActions)
                restoreAction();
        }

        private void Keep<T>(IValueProperty<T> property)
        {
            if (property == null)
                return;
            var value = property.Value;
            _restoreActions.Add(() =>
            {
                if (!property.IsReadOnly && !Equals(property.Value, value))
                    property.Value = value;
            });
        }
    }
}
