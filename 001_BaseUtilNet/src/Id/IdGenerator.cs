using System;

namespace BaseUtil.Net.Id
{
    /// <summary>
    /// Can generate sequential unique IDs in a thread-agnostic manner.
    /// Calling <see cref="GetNext"/> increments the ID's value and returns the former ID
    /// </summary>
    /// <typeparam name="T">The type of the IDs</typeparam>
    public class IdGenerator<T> : IIdGenerator<T> where T : struct, IComparable<T>
    {
        /// <summary>
        /// Ready-made incrementers for the common integer types. Unchecked overflow wraps, for
        /// example byte 255 becomes 0, and GoBackIfLimitHasBeenReached catches that as falling
        /// below the minimum.
        /// </summary>
        public static long LongIncrementHandler(long value) => ++value;
        public static ulong UlongIncrementHandler(ulong value) => ++value;
        public static int IntIncrementHandler(int value) => ++value;
        public static uint UintIncrementHandler(uint value) => ++value;
        public static short ShortIncrementHandler(short value) => ++value;
        public static ushort UshortIncrementHandler(ushort value) => ++value;
        public static byte ByteIncrementHandler(byte value) => ++value;

        public delegate T IncrementHandler(T value);

        private readonly T _minId;
        private readonly T _maxId;
        private readonly IncrementHandler _incrementer;
        private T _nextId;
        private bool _limitHasBeenReached;

        public IdGenerator(T minId, T maxId, IncrementHandler incrementer)
        {
            // The range must hold at least two values, since minId has to be strictly below maxId.
            if (minId.CompareTo(maxId) >= 0)
            {
                throw new ArgumentOutOfRangeException("minId", "Minimum ID can't be greater than or equal to maximum ID");
            }
            // The incrementer is checked only once, on minId; it must move values upward or the
            // wrap test never trips.
            if (incrementer.Invoke(minId).CompareTo(minId) <= 0)
            {
                throw new ArgumentException("Incrementer must increment positively", "incrementer");
            }
            _minId = minId;
            _maxId = maxId;
            _nextId = minId;
            _incrementer = incrementer;
        }

        /// <summary>
        /// Resets the generator. Next ID resumes at the minimum value
        /// </summary>
        public void Reset()
        {
            _nextId = _minId;
            _limitHasBeenReached = false;
        }
        
        /// <summary>
        /// Gets the next ID, then increments the next ID. If limit is reached, goes back to lower limit
        /// </summary>
        public T GetNext()
        {
            // The flag reflects only the most recent step, so it is cleared before each advance.
            _limitHasBeenReached = false;
            T nextId = _nextId;
            // The returned ID is the old value; the stored value is already advanced. With min 1
            // and max 3, the calls return 1, 2, 3, 1, and so on.
            _nextId = _incrementer(nextId);
            GoBackIfLimitHasBeenReached();
            return nextId;
        }

        public void SetCurrent(T current)
        {
            // Marks current as issued, so the next GetNext returns the value after it, or wraps to
            // the minimum.
            _nextId = _incrementer(current);
            GoBackIfLimitHasBeenReached();
        }

        /// <summary>
        /// Indicates if the next <see cref="GetNext"/> operation will cause the ID to go back to the lower limit
        /// </summary>
        /// <returns><code>true</code> if next <see cref="GetNext"/> will make the ID go back to the lower limit, <code>false</code> otherwise</returns>
        public bool IsGetNextGoingToBustUpperLimit()
        {
            return _limitHasBeenReached;
        }

        private void GoBackIfLimitHasBeenReached()
        {
            // The lower-bound test also catches wrap-around overflow of the incrementer at the
            // type's maximum value.
            if (_nextId.CompareTo(_maxId) > 0 || _nextId.CompareTo(_minId) < 0)
            {
                _nextId = _minId;
                _limitHasBeenReached = true;
            }
        }

    }

}
