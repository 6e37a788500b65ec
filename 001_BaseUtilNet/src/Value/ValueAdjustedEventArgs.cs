/*
 * Event data carrying the value a caller requested and the value it was adjusted to.
 */
using System;

namespace BaseUtil.Net.Value
{
    public class ValueAdjustedEventArgs<T> : EventArgs
    {
        public ValueAdjustedEventArgs(T requestedValue, T adjustedValue)
        {
            RequestedValue = requestedValue;
            AdjustedValue = adjustedValue;
        }

        public T RequestedValue { get; }
        public T AdjustedValue { get; }
    }
}
