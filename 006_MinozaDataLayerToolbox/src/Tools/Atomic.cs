/*
 * Wraps one reference so threads can swap, take or read it through Interlocked operations. Each
 * operation that changes the value returns the value held just before it.
 */
using System.Runtime.CompilerServices;
using System.Threading;

namespace Minoza.DataLayerToolbox.Tools
{
    public class Atomic<T> where T : class
    {
        private T _currentValue;

        public Atomic(T initialValue = null)
        {
            Interlocked.Exchange(ref _currentValue, initialValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T Write(T valueToWrite)
        {
            return Interlocked.Exchange(ref _currentValue, valueToWrite);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T ReadAndReset()
        {
            // Leaves null behind, so two threads racing here never both receive the same object.
            return Interlocked.Exchange(ref _currentValue, null);
        }

        // CompareExchange with the same value as comparand and replacement reads with a full memory barrier.
        public T Read()
        {
            return Interlocked.CompareExchange(ref _currentValue, null, null);
        }

        /// <summary>
        /// Stores desired only if the current reference is the same object as expected. Compare the
        /// result with expected to learn whether the swap happened.
        /// </summary>
        public T CompareAndExchange(T expected, T desired)
        {
            return Interlocked.CompareExchange(ref _currentValue, desired, expected);
        }

        public override string ToString()
        {
            return Read()?.ToString() ?? string.Empty;
        }
    }
}
