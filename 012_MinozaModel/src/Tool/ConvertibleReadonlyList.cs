using System;
using System.Collections;
using System.Collections.Generic;
using BaseUtil.Net.Extensions;

namespace Minoza.Model.Tool
{
    /// <summary>
    ///     An <see cref="IReadOnlyList{TDestination}" /> that uses a converter to allow its enumeration and items to be of a
    ///     different type than the source list.
    /// </summary>
    /// <typeparam name="TSource">Type of the source list items.</typeparam>
    /// <typeparam name="TDestination">Desired type of the items of the converted list.</typeparam>
    internal class ConvertibleReadonlyList<TSource, TDestination> : IReadOnlyList<TDestination>
    {
        /// <summary>
        ///     An <see cref="IEnumerator{TDestination}" /> which converts the items from the
        ///     source enumerator <see cref="Type" />.
        /// </summary>
        internal class ConvertibleEnumerator : IEnumerator<TDestination>
        {
            /// <summary>
            ///     The <see cref="Func{TSource,TResult}" /> user to convert
            ///     between the <see cref="TDestination" /> and <see cref="TSource" />.
            /// </summary>
            private Func<TSource, TDestination> _converter;

            /// <summary>
            ///     <see cref="IEnumerator{TSource}" /> of the original list this instance converts.
            /// </summary>
            private IEnumerator<TSource> _sourceEnumerator;

            /// <summary>
            ///     Gets the current element of the original list this instance converts.
            /// </summary>
            /// <returns>The element in the original list at the current position of the enumerator.</returns>
            public TDestination Current => _converter(_sourceEnumerator.Current);

            /// <summary>
            ///     Gets the current element of the original list at the current position of the enumerator.
            /// </summary>
            /// <returns>The element in the original list at the current position of the enumerator.</returns>
            object IEnumerator.Current => Current;

            /// <summary>
            ///     Initializes the <see cref="ConvertibleEnumerator{TSource,TDestination}" />
            ///     with the enumerable of the original list to convert.
            /// </summary>
            /// <param name="sourceEnumerable">An enumerable of the original list to convert.</param>
            public void Initialize(IEnumerable<TSource> sourceEnumerable)
            {
                // The previous source enumerator is replaced without being disposed here.
                _sourceEnumerator = sourceEnumerable.GetEnumerator();
            }

            /// <summary>
            ///     Initializes the <see cref="ConvertibleEnumerator{TSource,TDestination}" />
            ///     with a <see cref="Func{TSource,TResult}" /> converter.
            /// </summary>
            /// <param name="converter">The converter to be used.</param>
            public void Initialize(Func<TSource, TDestination> converter)
            {
                _converter = converter;
            }

            /// <summary>
            ///     Disposes the underlying enumerator.
            /// </summary>
            public void Dispose()
            {
                // Safe to call twice: the null check and reset make a second Dispose do nothing.
                _sourceEnumerator?.Dispose();
                _sourceEnumerator = null;
            }

            /// <summary>
            ///     Advances the enumerator to the next element of the collection.
            /// </summary>
            /// <returns>
            ///     true if the enumerator was successfully advanced to the next element; false if the
            ///     enumerator has passed the end of the collection.
            /// </returns>
            public bool MoveNext()
            {
                // Throws if called after Dispose or before a source is set, because the source
                // enumerator is then null.
                return _sourceEnumerator.MoveNext();
            }

            /// <summary>
            ///     Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            public void Reset()
            {
                _sourceEnumerator.Reset();
            }
        }

        /// <summary>
        ///     The underlying source list.
        /// </summary>
        private IReadOnlyList<TSource> _source;

        /// <summary>
        ///     The <see cref="Func{TSource,TResult}" /> user to convert
        ///     between the <see cref="TDestination" /> and <see cref="TSource" />.
        /// </summary>
        private Func<TSource, TDestination> _converter;

        /// <summary>
        ///     Gets the destination type element at at the specified index in the source list.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get.</param>
        /// <returns>
        ///     The destination type element of the underlying source list at the specified index.
        /// </returns>
        public TDestination this[int index] => _converter(_source[index]);

        /// <summary>
        ///     Gets the number of elements in the underlying source list.
        /// </summary>
        /// <returns>The number of elements in the source list.</returns>
        public int Count => _source.Count;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConvertibleReadonlyList{TSource,TDestination}" /> class
        ///     from a converter between the <see cref="TDestination" /> and <see cref="TSource" />.
        /// </summary>
        /// <param name="converter">The converter between both types.</param>
        public ConvertibleReadonlyList(Func<TSource, TDestination> converter)
        {
            // Only the converter is required here; until UpdateSource is called, Count, the
            // indexer and enumeration have no source to read.
            converter.ThrowIfNull(nameof(converter));
            _converter = converter;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConvertibleReadonlyList{TSource,TDestination}" /> class
        ///     from a list of <see cref="TSource" /> and a converter between the <see cref="TDestination" /> and
        ///     <see cref="TSource" />.
        /// </summary>
        /// <param name="source">The source list of <see cref="TSource" />.</param>
        /// <param name="converter">The converter between both types.</param>
        public ConvertibleReadonlyList(IReadOnlyList<TSource> source, Func<TSource, TDestination> converter)
            : this(converter)
        {
            UpdateSource(source);
        }

        /// <summary>
        ///     Updates the converter between <see cref="TDestination" /> and <see cref="TSource" />.
        /// </summary>
        /// <param name="converter">The new converter.</param>
        public void UpdateConverter(Func<TSource, TDestination> converter)
        {
            // Unlike the constructor, no null check is made here.
            _converter = converter;
        }

        /// <summary>
        ///     Updates the <see cref="IReadOnlyList{TSource}" />.
        /// </summary>
        /// <param name="source">The new <see cref="IReadOnlyList{TSource}" />.</param>
        public void UpdateSource(IReadOnlyList<TSource> source)
        {
            source.ThrowIfNull(nameof(source));
            // Only the reference is kept; items are converted on each access, so later changes to
            // the source show through.
            _source = source;
        }

        /// <summary>
        ///     Gets the enumerator.
        /// </summary>
        /// <returns>An enumerator of the converted values of the <see cref="_source" />.</returns>
        public IEnumerator<TDestination> GetEnumerator()
        {
            // Each call binds a new enumerator to a fresh source enumerator, so enumerations
            // running at the same time do not share state.
            var enumerator = new ConvertibleEnumerator();
            enumerator.Initialize(_converter);
            enumerator.Initialize(_source);
            return enumerator;
        }

        /// <summary>
        ///     Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator" /> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
