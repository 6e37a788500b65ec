using System;
using System.Collections;
using System.Collections.Generic;

namespace Minoza.Model.Tool
{
    /// <summary>
    ///     Represents a class which implements <see cref="IEnumerator{T}" /> for
    ///     a <see cref="IReadOnlyList{T}" /> with default functionality.
    /// </summary>
    /// <typeparam name="T">The type of the <see cref="IReadOnlyList{T}" />.</typeparam>
    /// <seealso cref="IEnumerator{T}" />
    /// <seealso cref="IDisposable" />
    internal sealed class GenericListEnumerator<T> : IEnumerator<T>
    {
        /// <summary>
        ///     The underlying <see cref="IReadOnlyList{T}" />.
        /// </summary>
        private IReadOnlyList<T> _list;

        /// <summary>
        ///     The index.
        /// </summary>
        private int _index;

        /// <summary>
        ///     The count.
        /// </summary>
        private int _count;

        /// <summary>
        ///     Gets the current element in the underlying <see cref="IReadOnlyList{T}" />.
        /// </summary>
        /// <value>The current element.</value>
        public T Current => _list[_index];

        /// <summary>
        ///     Gets the current element in the underlying <see cref="IReadOnlyList{T}" />.
        /// </summary>
        /// <value>The current element.</value>
        object IEnumerator.Current => _list[_index];

        /// <summary>
        ///     Gets a value indicating whether this instance is enumerating.
        /// </summary>
        /// <value><c>true</c> if this instance is enumerating; otherwise, <c>false</c>.</value>
        private bool IsEnumerating => _list != null && _index > -1;

        /// <summary>
        ///     Initializes the instance with an underlying <see cref="IReadOnlyList{T}" />.
        /// </summary>
        /// <param name="list">The list to enumerate.</param>
        public void Initialize(IReadOnlyList<T> list)
        {
            _list = list;

            Reset();
        }

        /// <summary>
        ///     Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Reset();
            _list = null;
        }

        /// <summary>
        ///     Advances this instance to the next element.
        /// </summary>
        /// <returns><c>true</c> if it successfully advanced to the next element, <c>false</c> is the end is reached.</returns>
        public bool MoveNext()
        {
            _index++;
            // The count is captured at Reset, so items added after Initialize are not visited and
            // removed items can make Current throw.
            return _index < _count;
        }

        /// <summary>
        ///     Resets the <see cref="IEnumerable{T}" />.
        /// </summary>
        public void Reset()
        {
            // -1 means before the first element, so the first MoveNext lands on index 0.
            _index = -1;
            // A null list gives a count of 0, so MoveNext returns false at once.
            _count = _list?.Count ?? 0;
        }
    }
}
