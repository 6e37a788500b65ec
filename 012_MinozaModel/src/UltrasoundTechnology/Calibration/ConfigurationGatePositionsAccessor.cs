using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Value.Presentation;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Keeps the start and width of the gates a calibration works with. The copy is refreshed under
    /// the acquisition data lock each time a registered gate moves, so code reading the calibration
    /// data under the same lock sees gate positions that belong to that data.
    /// </summary>
    internal sealed class ConfigurationGatePositionsAccessor : IDisposable
    {
        private readonly object _dataLock;
        private readonly List<IGate> _gates = new List<IGate>();
        private readonly Dictionary<uint, Tuple<double, double>> _positions = new Dictionary<uint, Tuple<double, double>>();

        public ConfigurationGatePositionsAccessor(object dataLock)
        {
            _dataLock = dataLock ?? throw new ArgumentNullException(nameof(dataLock));
        }

        /// <summary>
        /// Registering a gate twice keeps one registration.
        /// </summary>
        public void AddGate(IGate gate)
        {
            if (gate == null) throw new ArgumentNullException(nameof(gate));
            if (_gates.Contains(gate))
                return;

            _gates.Add(gate);
            gate.Start.PropertyChanged += OnGatePositionChanged;
            gate.Width.PropertyChanged += OnGatePositionChanged;
            UpdatePositions(gate);
        }

        public void ClearGates()
        {
            foreach (IGate gate in _gates)
            {
                gate.Start.PropertyChanged -= OnGatePositionChanged;
                gate.Width.PropertyChanged -= OnGatePositionChanged;
            }
            _gates.Clear();

            lock (_dataLock)
            {
                _positions.Clear();
            }
        }

        /// <summary>
        /// Call under the data lock to read the positions that go with the data.
        /// </summary>
        public bool TryGetPositions(uint gateId, out double start, out double width)
        {
            lock (_dataLock)
            {
                if (_positions.TryGetValue(gateId, out Tuple<double, double> positions))
                {
                    start = positions.Item1;
                    width = positions.Item2;
                    return true;
                }
            }

            start = 0;
            width = 0;
            return false;
        }

        public void Dispose()
        {
            ClearGates();
        }

        private void OnGatePositionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(INumericProperty<double>.Value))
                return;

            foreach (IGate gate in _gates)
            {
                if (ReferenceEquals(gate.Start, sender) || ReferenceEquals(gate.Width, sender))
                    UpdatePositions(gate);
            }
        }

        private void UpdatePositions(IGate gate)
        {
            lock (_dataLock)
            {
                _positions[gate.ID] = Tuple.Create(gate.Start.Value, gate.Width.Value);
            }
        }
    }
}
