/*
 * Records named integer stamps and reports the smallest value and the distance from smallest to
 * largest. A list of the stamps sorted by value is cached, dropped on every Set or Clear and
 * rebuilt on first use by GetOldest or TotalSpan. Equality compares key and value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UltrasoundFoundation.Data
{
    [Serializable]
    public class TimeStamps
    {
        private Dictionary<string, int> _stamps;
        /// <summary>
        /// Null whenever it may be stale; only GetSortedStamps fills it and only Set(TimeStamps)
        /// copies it from another instance.
        /// </summary>
        private List<KeyValuePair<string, int>> _sortedTimeStamps;

        public IReadOnlyDictionary<string, int> Stamps
        {
            // The live dictionary is returned under a read-only interface, so later Set calls show
            // through it.
            get { return (IReadOnlyDictionary<string, int>)_stamps; }
        }

        public TimeStamps()
        {
            _stamps = new Dictionary<string, int>();
        }

        public TimeStamps(TimeStamps source) : this()
        {
            Set(source);
        }

        /// <summary>
        /// Merges stamps into this instance: matching keys take the source's value and keys present
        /// only here stay.
        /// </summary>
        public void Set(TimeStamps stamps)
        {
            foreach (var stamp in stamps.Stamps)
            {
                Set(stamp.Key, stamp.Value);
            }

            // After the merge this instance holds every source key with the source's values; equal
            // counts then mean it holds no others, so the source's sorted list describes it and
            // can be reused.
            if (stamps._sortedTimeStamps != null && _stamps.Count == stamps._stamps.Count)
            {
                _sortedTimeStamps = new List<KeyValuePair<string, int>>(stamps._sortedTimeStamps);
            }
        }

        public void Set(string key, int value)
        {
            if (_stamps.ContainsKey(key))
            {
                _stamps[key] = value;
            }
            else
            {
                _stamps.Add(key, value);
            }

            // Any change may reorder the stamps, so the cache is dropped.
            _sortedTimeStamps = null;
        }

        public int GetOldest()
        {
            var stamps = GetSortedStamps();
            if (stamps.Count == 0)
            {
                // With no stamps, 0 is returned, the same as for a stamp whose value is 0.
                return 0;
            }
            else
            {
                return stamps.First().Value;
            }
        }

        public int TotalSpan()
        {
            // If there is at least two item on the list then total span is last - first
            // if there is less that return 0
            if (_stamps.Count > 1)
            {
                var orderedStamps = GetSortedStamps();
                // For stamps 5, 12 and 40 this returns 40 - 5 = 35.
                return orderedStamps.Last().Value - orderedStamps.First().Value;
            }
            return 0;
        }

        public void Clear()
        {
            _stamps.Clear();
            _sortedTimeStamps = null;
        }

        public TimeStamps Clone()
        {
            // Only the dictionary is copied; the clone rebuilds its sorted list on first use.
            return new TimeStamps() { _stamps = new Dictionary<string, int>(_stamps) };
        }

        #region Internal

        private List<KeyValuePair<string, int>> GetSortedStamps()
        {
            if (_sortedTimeStamps == null)
            {
                _sortedTimeStamps = _stamps.ToList();
                // Sorts by value only; stamps with equal values have no defined order among
                // themselves.
                _sortedTimeStamps.Sort((KeyValuePair<string, int> pair1,
                                        KeyValuePair<string, int> pair2) =>
                                    {
                                        return pair1.Value.CompareTo(pair2.Value);
                                    });
            }

            return _sortedTimeStamps;
        }

        #endregion

        #region interface implementations

        public override int GetHashCode()
        {
            // The hash uses only the stamp count, which Equals also compares.
            return _stamps.Count.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeStamps);
        }

        public bool Equals(TimeStamps other)
        {
            if (other == null)
                return false;

            // If all is the same, short on the first test.
            if (ReferenceEquals(this, other))
                return true;

            // Else, do the full comparison
            if (_stamps.Count != other._stamps.Count)
                return false;

            // Except compares whole key and value pairs, so a shared key with different values
            // counts as a difference; with equal counts and unique keys, no difference means the
            // same content.
            var diff = _stamps.Except(other._stamps);

            if (diff.Any())
                return false;

            return true;
        }

        #endregion interface implementations
    }
}
