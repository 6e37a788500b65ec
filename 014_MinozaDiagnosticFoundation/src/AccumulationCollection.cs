/*
 * Holds accumulations by ID behind one lock, so values can be added from several threads.
 * Accumulate looks the ID up or creates its accumulation under that lock, then adds the value
 * outside it. ToList returns a copy of the values taken under the lock. Add throws on an ID
 * already present, as Dictionary.Add does.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Accumulations by name, shared by the timers, the performance monitor and the outputs.
    /// </summary>
    public class AccumulationCollection
    {
        private readonly Dictionary<string, Accumulation> _accumulations = new Dictionary<string, Accumulation>();
        private readonly object _lock = new object();

        public bool TryGetValue(string id, out Accumulation accumulation)
        {
            lock (_lock)
                return _accumulations.TryGetValue(id, out accumulation);
        }

        public void Add(string id, Accumulation accumulation)
        {
            lock (_lock)
                _accumulations.Add(id, accumulation);
        }

        /// <summary>
        /// Adds the value to the accumulation of that id, created on first use.
        /// </summary>
        public void Accumulate(string id, double value, string unit, bool isTimer)
        {
            Accumulation accumulation;
            lock (_lock)
            {
                if (!_accumulations.TryGetValue(id, out accumulation))
                {
                    // The kind and unit are fixed on the first use of an ID. A later call with
                    // another unit or isTimer adds to the existing accumulation unchanged.
                    accumulation = isTimer ? new TimerAccumulation(id, unit) : new Accumulation(id, unit);
                    _accumulations.Add(id, accumulation);
                }
            }
            // Outside the collection lock, so this does not block lookups of other IDs;
            // Accumulation.Add takes its own lock.
            accumulation.Add(value);
        }

        public void Clear()
        {
            lock (_lock)
                _accumulations.Clear();
        }

        public List<Accumulation> ToList()
        {
            lock (_lock)
                return _accumulations.Values.ToList();
        }
    }
}
