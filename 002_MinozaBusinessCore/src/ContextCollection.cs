/*
 * Keeps contexts keyed by a uint id in an observable dictionary and exposes them through the
 * read-only IContext dictionary interface, by casting or wrapping each entry. It also caches the
 * smallest beam primary offset over all contexts. That cached value stays as it is until
 * UpdateMinimumIndexOffset is called again with the probe skew.
 */
#region

using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using Comparison = BaseUtil.Net.Math.Comparison;
using BaseUtil.Net.Value;
using System;
using System.Linq;

#endregion

namespace Minoza.BusinessCore
{
    internal class ContextCollection : ObservableDictionary<uint, Context>, IContextCollection
    {
        /// <summary>
        /// Holds the cached result of GetMinimumIndexOffset: 0 before the first update, and
        /// double.MaxValue after an update on an empty collection.
        /// </summary>
        private double _minimumIndexOffset;

        IContext System.Collections.Generic.IReadOnlyDictionary<uint, IContext>.this[uint key] => this[key];

        /// <summary>
        /// Enumerable.Min and Max throw InvalidOperationException when there are no keys, so these
        /// properties need at least one context.
        /// </summary>
        public uint FirstContextId => Keys.Min();

        public uint LastContextId => Keys.Max();

        public double MinimumIndexOffset => _minimumIndexOffset;

        public ContextCollection(INotificationLock notificationLock = null)
            : base(notificationLock)
        {
        }

        public bool ContainsValue(IContext value)
        {
            // A null argument and an IContext that is not a Context both become null here, and
            // both are rejected with ArgumentException.
            return InternalContainsValue(value as Context);
        }

        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<uint, IContext>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<uint, IContext>>.GetEnumerator()
        {
            // Each pair is rewrapped lazily as the caller enumerates, so the caller sees the
            // current entries without any copy being made up front.
            return this.Select(delegate (System.Collections.Generic.KeyValuePair<uint, Context> kvp)
            {
                return new System.Collections.Generic.KeyValuePair<uint, IContext>(kvp.Key, (IContext)kvp.Value);
            }).GetEnumerator();
        }

        System.Collections.Generic.IEnumerable<IContext> System.Collections.Generic.IReadOnlyDictionary<uint, IContext>.Values => Values;

        public bool TryGetValue(uint key, out IContext value)
        {
            var gotValue = TryGetValue(key, out Context val);
            value = val;
            return gotValue;
        }

        public void UpdateMinimumIndexOffset(IObservableValue<double> probeSkew)
        {
            // The skew is compared with 270 approximately, so a value within the comparison
            // tolerance counts as 270.
            var isProbeSkew270degrees = Comparison.AreApproximatelyEqual(270d, probeSkew.Value);
            _minimumIndexOffset = GetMinimumIndexOffset(isProbeSkew270degrees);
        }

        private bool InternalContainsValue(Context context)
        {
            if (context == null)
            {
                throw new ArgumentException("context must be of type " + typeof(Context).FullName);
            }

            return base.ContainsValue(context);
        }

        private double GetMinimumIndexOffset(bool isProbeSkew270degrees)
        {
            // Starting at double.MaxValue makes the first context's offset always win the first
            // comparison.
            double minimumIndexOffset = double.MaxValue;
            foreach (var context in Values)
            {
                var indexOffset = context.BeamPositioning.BeamPrimaryOffset;
                if (isProbeSkew270degrees)
                {
                    // At 270 degrees offsets are compared by magnitude: offsets -5 and 3 give 3,
                    // while at any other skew they give -5.
                    indexOffset = Math.Abs(indexOffset);
                }

                if (indexOffset < minimumIndexOffset)
                {
                    minimumIndexOffset = indexOffset;
                }
            }

            return minimumIndexOffset;
        }
    }
}
