using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Steps values by a multiple of the currently chosen increment. Derived types must assign
    /// _increments before Increment or Decrement is called, because both read _increments.Value.
    /// </summary>
    public abstract class BaseIncrementerStrategy<T> where T : IComparable
    {
        /// <summary>
        /// Provides access to the raw increments without any processing.
        /// </summary>
        protected ChoiceProperty<T> _increments;

        /// <summary>
        /// Caches each delta after its conversion to T, so repeated steps by the same delta skip
        /// Convert.ChangeType.
        /// </summary>
        private readonly Dictionary<int, T> _deltaDictionary;

        /// <summary>
        /// Creats a new base incrementer strategy.
        /// </summary>
        protected BaseIncrementerStrategy()
        {
            _deltaDictionary = new Dictionary<int, T>();
        }

        /// <summary>
        /// Increments a value by a delta.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        public T Increment(T value, int delta=1)
        {
            // A delta of zero or less throws, so stepping the wrong way takes Decrement rather
            // than a negative delta.
            VerifyDelta(delta);
            return ApplyDelta((firstValue, secondValue) => GenericOperations<T>.GenericSum(firstValue, secondValue), value, _increments.Value, delta);
        }

        /// <summary>
        /// Decrements a value by a delta.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        public T Decrement(T value, int delta = 1)
        {
            VerifyDelta(delta);
            return ApplyDelta((firstValue, secondValue) => GenericOperations<T>.GenericDifference(firstValue, secondValue), value, _increments.Value, delta);
        }

        private void VerifyDelta(int delta)
        {
            if (delta < 1)
                throw new ArgumentOutOfRangeException("Delta can't be smaller than 1.");
        }

        private T ApplyDelta(Operation operation, T initialValue, T increment, int delta)
        {
            // The step is increment times delta, e.g. an increment of 0.5 with delta 3 gives a
            // step of 1.5.
            T deltaConverted = Convert(delta);
            T deltaTimesIncrement = GenericOperations<T>.GenericProduct(increment, deltaConverted);
            return operation(initialValue, deltaTimesIncrement);
        }

        private T Convert(int delta)
        {
            T value;
            if (_deltaDictionary.TryGetValue(delta, out value))
                return value;
            // Throws if T cannot take an int through ChangeType. The failed delta is then not
            // cached.
            value = (T)System.Convert.ChangeType(delta, typeof(T));
            _deltaDictionary.Add(delta, value);
            return value;
        }

        private delegate T Operation(T firstValue, T secondValue);
    }
}
