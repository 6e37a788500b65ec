/*
 * Holds one TCG section as a first and last beam context plus a start and end index, and raises
 * events when either changes. The context setters keep the first context ID no greater than the
 * last by collapsing the other end onto the new one. Index setters fire IndexChanged only when the
 * stored value actually changes.
 */
using Minoza.Model.UltrasoundTechnology.Sizing;
using System;
using System.Linq;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Provides values for a TCG section.
    /// </summary>
    internal sealed class TcgSection : IEditableTcgSection
    {
        /// <summary>
        /// Because no positive double is smaller than double.Epsilon, the setters skip only values
        /// exactly equal to the stored one.
        /// </summary>
        private const double Tolerance = double.Epsilon;
        
        private double _startIndex;

        private double _endIndex;
        
        private IContext _firstContext;
        private IContext _lastContext;

        /// <inheritdoc />
        public bool IsIndicatorVisible => true;

        /// <inheritdoc />
        public int FirstContextId => (int)_firstContext.ID;

        /// <inheritdoc />
        public int LastContextId => (int)_lastContext.ID;

        /// <inheritdoc />
        public double FirstContextAngle => _firstContext.BeamPositioning.RefractedAngle;

        /// <inheritdoc />
        public double LastContextAngle => _lastContext.BeamPositioning.RefractedAngle;

        /// <inheritdoc />
        public int FirstContextVpa => FirstContextId + 1;

        /// <inheritdoc />
        public int LastContextVpa => LastContextId + 1;

        /// <inheritdoc />
        public double StartIndex
        {
            get => _startIndex;
            set
            {
                if (Math.Abs(value - _startIndex) < Tolerance)
                {
                    return;
                }

                _startIndex = value;
                IndexChanged?.Invoke();
            }
        }

        /// <inheritdoc />
        public double EndIndex
        {
            get => _endIndex;
            set
            {
                if (Math.Abs(value - _endIndex) < Tolerance)
                {
                    return;
                }

                _endIndex = value;
                IndexChanged?.Invoke();
            }
        }

        /// <inheritdoc />
        public event Action<(int firstId, int lastId)> ContextRangeChanged;

        /// <inheritdoc />
        public event Action IndexChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="TcgSection"/> class.
        /// </summary>
        /// <param name="contextCollection">The input context collection.</param>
        public TcgSection(IContextCollection contextCollection)
        {
            // First() and Last() throw InvalidOperationException on an empty collection, so the
            // section needs at least one context.
            _firstContext = contextCollection.First();
            _lastContext = contextCollection.Last();
        }

        /// <inheritdoc />
        public void SetFirstContext(IContext context)
        {
            if (FirstContextId == context.ID)
            {
                return;
            }

            _firstContext = context;

            // Example: first 2 and last 5, then the first is set to 7; the last also becomes 7 and
            // the event carries (7, 7).
            if (FirstContextId > LastContextId)
            {
                _lastContext = _firstContext;
            }

            ContextRangeChanged?.Invoke((FirstContextId, LastContextId));
        }

        /// <inheritdoc />
        public void SetLastContext(IContext context)
        {
            if (LastContextId == context.ID)
            {
                return;
            }

            _lastContext = context;

            // Mirrors SetFirstContext: a new last context below the first pulls the first down to
            // it.
            if (LastContextId < FirstContextId)
            {
                _firstContext = _lastContext;
            }

            ContextRangeChanged?.Invoke((FirstContextId, LastContextId));
        }
    }
}
