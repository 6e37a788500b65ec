/*
 * Maps ulong IDs to configuration objects through ID ranges kept in one list, and every public
 * method holds the same lock over that list. Add opens a range at a minimum ID that stays open up
 * to ulong.MaxValue. SwapMaximumId later closes the range of a configuration that was already
 * added, so Add must come first. TryGet returns the configuration of the first range in insertion
 * order that contains the ID.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Pipeline.Configuration
{
    internal class ThreadSafeConfigurations
    {
        /// <summary>
        /// Searched linearly in insertion order, so when ranges overlap the earliest added one wins
        /// in TryGet.
        /// </summary>
        private readonly List<ConfigurationRange> _configurations;
        private readonly object _lock;

        public ThreadSafeConfigurations()
        {
            _configurations = new List<ConfigurationRange>();
            _lock = new object();
        }

        public void Add(ConfigurationBase configuration, ulong minimumId)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException();
            }
            lock (_lock)
            {
                // Rejects a configuration already stored (compared with ==) or a minimum ID that
                // already falls inside some stored range; both checks and the add share one lock
                // so no other call can slip in between.
                if (this.Find(configuration) != null || this.FindMatchingId(minimumId) != null)
                {
                    throw new ArgumentException("Cannot add overlapping ID range configurations.");
                }
                _configurations.Add(new ConfigurationRange(configuration, minimumId));
            }
        }

        public void SwapMaximumId(ConfigurationBase configuration, ulong maximumId)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException();
            }
            lock (_lock)
            {
                ConfigurationRange range = this.Find(configuration);
                if (range == null)
                {
                    throw new ArgumentException("Unable to find requested configuration.");
                }
                // SetMaximum silently ignores a maximum below the range's minimum, so this call
                // can leave the range unchanged without throwing.
                range.SetMaximum(maximumId);
            }
        }

        public bool TryGet(ulong id, out ConfigurationBase configuration)
        {
            lock (_lock)
            {
                ConfigurationRange range = this.FindMatchingId(id);
                configuration = range?.Configuration;
            }
            // The out value is set inside the lock and is null when no range contains the ID,
            // which turns into a false result.
            return configuration != null;
        }

        public void Clear()
        {
            lock (_lock)
            {
                _configurations.Clear();
            }
        }

        private ConfigurationRange Find(ConfigurationBase configuration)
        {
            return _configurations.Find(configurationRange => configurationRange.Configuration == configuration);
        }

        private ConfigurationRange FindMatchingId(ulong id)
        {
            return _configurations.Find(configurationRange => configurationRange.Match(id));
        }

        private class ConfigurationRange
        {
            private readonly ulong _minimum;
            /// <summary>
            /// Ranges start open-ended: a minimum of 100 matches every ID from 100 up until
            /// SetMaximum narrows it.
            /// </summary>
            private ulong _maximum = ulong.MaxValue;

            public ConfigurationBase Configuration { get; }

            public ConfigurationRange(ConfigurationBase configuration, ulong minimum)
            {
                Configuration = configuration;
                _minimum = minimum;
            }

            public bool Match(ulong id)
            {
                // Both bounds are inclusive: with minimum 100 and maximum 199, IDs 100 and 199
                // match and 200 does not.
                return id >= _minimum && id <= _maximum;
            }

            public void SetMaximum(ulong maximum)
            {
                // A maximum of 99 against a minimum of 100 returns here, leaving the previous
                // maximum in place.
                if (maximum < _minimum)
                {
                    return;
                }
                _maximum = maximum;
            }
        }
    }
}
