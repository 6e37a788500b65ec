/*
 * Tracks, per probe assembly, which conventional or phased array probe drives the pulser and
 * receiver, which pulser and receiver indexes are used, the parent connector and the groups that
 * use it. Each value sits in a ValueConfigured wrapper holding the value and an IsConfigured flag.
 * ValueConfiguredIds adds the set of ids the value has been configured for. Implicit conversions
 * let callers assign and read raw values, and assigning a raw value always creates a new wrapper
 * whose IsConfigured flag is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming.Cache
{
    public class CachedConnector
    {
        public ValueConfiguredIds<ConventionalProbe> ConventionalPulser { get; set; }
        public ValueConfigured<ConventionalProbe> ConventionalReceiver { get; set; }
        public ValueConfiguredIds<PhasedArrayProbe> PhasedArrayPulser { get; set; }
        public ValueConfiguredIds<PhasedArrayProbe> PhasedArrayReceiver { get; set; }
        public ValueConfigured<uint> ConventionalPulserIndex { get; set; }
        public ValueConfigured<uint> ConventionalReceiverIndex { get; set; }

        public ConnectorIdentifier ParentConnector { get; set; }


        /// <summary>
        /// Set of groups using this connector; a HashSet ignores duplicate adds.
        /// </summary>
        public HashSet<GroupIdentifier> Groups { get; } = new HashSet<GroupIdentifier>();
        /// <summary>
        /// New connectors count as pulse-echo until set otherwise.
        /// </summary>
        public bool IsPulseEcho { get; set; } = true;
    }

    public class ValueConfiguredIds<T> : ValueConfigured<T>
    {
        /// <summary>
        /// Ids recorded through AddConfiguredId; duplicates collapse.
        /// </summary>
        readonly HashSet<uint> _configuredIds = new HashSet<uint>();

        public ValueConfiguredIds(T value) : base(value)
        {
        }

        public void AddConfiguredId(uint id)
        {
            _configuredIds.Add(id);
        }

        public bool IsConfiguredForId(uint id)
        {
            return _configuredIds.Contains(id);
        }

        public bool IsConfiguredForAllIds(IEnumerable<uint> ids)
        {
            // An empty ids sequence returns true, because All holds vacuously.
            return ids.All(x => _configuredIds.Contains(x));
        }

        /// <summary>
        /// Casts to the base type first so the value is read through ValueConfigured's
        /// null-handling conversion.
        /// </summary>
        public static implicit operator T(ValueConfiguredIds<T> v) => (ValueConfigured<T>)v;

        /// <summary>
        /// Wraps a raw value in a new instance with no configured ids and IsConfigured false.
        /// </summary>
        public static implicit operator ValueConfiguredIds<T>(T v) => new ValueConfiguredIds<T>(v);
    }

    public class ValueConfigured<T>
    {
        public T Value { get; }
        public bool IsConfigured { get; set; }

        public ValueConfigured(T value)
        {
            Value = value;
            // A fresh wrapper is never marked configured; callers set IsConfigured explicitly.
            IsConfigured = false;
        }

        public ValueConfigured(ValueConfigured<T> valueConfigured)
        {
            Value = valueConfigured.Value;
            IsConfigured = valueConfigured.IsConfigured;
        }

        public static implicit operator T(ValueConfigured<T> v)
        {
            if (v == null)
            {
                Type t = typeof(T);
                if (Nullable.GetUnderlyingType(t) != null)
                {
                    throw new InvalidOperationException(
                        $"{nameof(v)} is null and {t} is not nullable");
                }
                // A null wrapper of a non-nullable T reads as default(T), e.g. 0 for uint, so a
                // missing index or value yields zero.
                return default(T);
            }
            return v.Value;
        }

        /// <summary>
        /// Assigning a raw value replaces the wrapper, resetting IsConfigured to false.
        /// </summary>
        public static implicit operator ValueConfigured<T>(T v) => new ValueConfigured<T>(v);
    }
}
