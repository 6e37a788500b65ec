/*
 * Provides an empty sequence that is its own enumerator: MoveNext always returns false and both
 * Current getters throw InvalidOperationException. Reset and Dispose do nothing, and because there
 * is no position to move, one instance can be enumerated any number of times.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Utils
{
    internal class EmptyEnumerable<T> : IEnumerable<T>, IEnumerator<T>
    {
        public IEnumerator<T> GetEnumerator()
        {
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {

        }

        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {

        }

        public T Current
        {
            get
            {
                throw new InvalidOperationException();
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get { throw new InvalidOperationException(); }
        }
    }
}
