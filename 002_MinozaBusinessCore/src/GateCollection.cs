/*
 * Stores gates of one concrete class type keyed by uint and presents them as a read-only IGate
 * dictionary through explicit interface members. Adding or removing entries in the code here does
 * not raise GatesChanged; callers raise it by calling NotifyGatesChanged.
 */
using BaseUtil.Net.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore
{
    internal class GateCollection<TGateType> : ObservableDictionary<uint, TGateType>, IGateCollection
        where TGateType : class, IGate
    {
        public event EventHandler GatesChanged;

        /// <summary>
        /// The base dictionary gets no notification lock.
        /// </summary>
        public GateCollection()
            : base(null)
        {
        }

        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<uint, IGate>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<uint, IGate>>.GetEnumerator()
        {
            return this.Select(delegate (System.Collections.Generic.KeyValuePair<uint, TGateType> kvp)
            {
                return new System.Collections.Generic.KeyValuePair<uint, IGate>(kvp.Key, kvp.Value);
            }).GetEnumerator();
        }

        IGate System.Collections.Generic.IReadOnlyDictionary<uint, IGate>.this[uint key] => this[key];

        System.Collections.Generic.IEnumerable<IGate> System.Collections.Generic.IReadOnlyDictionary<uint, IGate>.Values => Values;

        public bool ContainsValue(IGate value)
        {
            // The pattern match fails for null as well as for gates of another type, so both fall
            // through to the ArgumentException.
            if (value is TGateType t)
                return base.ContainsValue(t);

            throw new ArgumentException($"value must be of type {typeof(TGateType).FullName}");

        }

        public bool TryGetValue(uint key, out IGate value)
        {
            // On a miss val is null because TGateType is a class, so value is null and false is
            // returned.
            var gotValue = TryGetValue(key, out TGateType val);
            value = val;
            return gotValue;
        }

        public void NotifyGatesChanged()
        {
            // Handlers receive null as the event arguments rather than EventArgs.Empty.
            GatesChanged?.Invoke(this, null);
        }
    }
}
