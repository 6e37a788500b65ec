/*
 * Exposes every integer position in the box between two corner positions, both ends included, as a
 * read-only collection. It walks them with one reusable enumerator per direction and does not
 * store a list. The constructor builds a forward and a reverse enumerator for 1D, 2D or 3D, and
 * GetEnumerator returns whichever one is currently the default. Each enumerator instance is
 * shared, so it accepts one client at a time: a Get call marks it in use, and Dispose releases it.
 * The enumerators move small boxed axis counters and write their values into a single cached
 * EditablePosition.
 */
using Minoza.DataComponent;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Minoza.RAWCycleDataFile;

public class SimplePositionCollection : IBidirectionalPositionCollection
{
    /// <summary>
    /// The corners are clones, so later changes to the caller's positions do not alter the
    /// enumeration. _count and _extrema are computed once in the constructor.
    /// </summary>
    private readonly PositionDimension _dimension;
    private readonly IPosition _from;
    private readonly IPosition _to;
    private readonly PositionExtrema _extrema;
    private readonly int[] _axisEnumerationOrder;
    private readonly InternalPositionEnumerator _forwardEnumerator;
    private readonly InternalPositionEnumerator _reverseEnumerator;
    private readonly long _count;
    /// <summary>
    /// This always refers to either _forwardEnumerator or _reverseEnumerator, and the
    /// DefaultEnumeratorIsReversed setter swaps it atomically.
    /// </summary>
    private InternalPositionEnumerator _defaultEnumerator;

    public bool DefaultEnumeratorIsReversed
    {
        get
        {
            // In an empty collection all three fields hold EmptyEnumerator.Instance, so this reads
            // true.
            return _defaultEnumerator == _reverseEnumerator;
        }
        set
        {
            if( value == true )
            {
                Interlocked.Exchange( ref _defaultEnumerator, _reverseEnumerator );
            }
            else
            {
                Interlocked.Exchange( ref _defaultEnumerator, _forwardEnumerator );
            }
        }
    }

    // If this method is not redundant with implementation of IPositionCollection.Count,
    // we are sure that there is not LINQ that will call it
    public long  LongCount()
    {
        // This returns the full long count, while Count narrows the same value with an int cast.
        return _count;
    }

    #region IPositionCollection

    public PositionDimension Dimension => _dimension;
    public int Count => (int)_count;

    public bool Contains(Position position)
    {
        if (position == null)
        {
            throw new ArgumentNullException(nameof(position));
        }
        if( position.Dimension != Dimension)
        {
            throw new ArgumentException( $"Invalid position dimension, should be {Dimension}" );
        }
        // An empty collection contains nothing, so the extrema are not consulted.
        if (_count == 0)
        {
            return false;
        }

        // Membership is a bounds test against the corners, with no enumeration.
        return _extrema.IsPositionInside(position);
    }

    #endregion IPositionCollection

    #region IReadOnlyCollection<Position>

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    public IEnumerator<Position> GetEnumerator()
    {
        // This throws NotSupportedException if the shared instance was not disposed since it was
        // last handed out.
        _defaultEnumerator.IncrementReferenceCount();
        return _defaultEnumerator;
    }

    #endregion IReadOnlyCollection<Position>

    #region IBidirectionalPositionCollection

    public IEnumerator<Position> GetForwardEnumerator()
    {
        _forwardEnumerator.IncrementReferenceCount();
        return _forwardEnumerator;
    }

    public IEnumerator<Position> GetReverseEnumerator()
    {
        _reverseEnumerator.IncrementReferenceCount();
        return _reverseEnumerator;
    }

    #endregion IBidirectionalPositionCollection

    /// <summary>
    /// This builds an empty collection of the given dimension. _from, _to and _extrema stay null,
    /// and all three enumerator fields share the empty singleton.
    /// </summary>
    public SimplePositionCollection(PositionDimension dimension)
    {
        _count = 0;
        _dimension = dimension;
        _defaultEnumerator = EmptyEnumerator.Instance;
        _forwardEnumerator = _defaultEnumerator;
        _reverseEnumerator = _defaultEnumerator;
    }

    public SimplePositionCollection(IPosition from, IPosition to, int[] axisEnumerationOrder = null)
    {
        if (from == null)
        {
            throw new ArgumentNullException(nameof(from));
        }
        if (to == null)
        {
            throw new ArgumentNullException(nameof(to));
        }
        if (from.Dimension != to.Dimension)
        {
            throw new ArgumentException("Position from and to must be have dimension quantity");
        }
        if (from.Dimension == PositionDimension.Empty)
        {
            throw new ArgumentException("Positions dimension are invalid");
        }
        // The order is copied, so the caller can reuse its array. It lists position axes from
        // fastest to slowest varying during enumeration.
        if( axisEnumerationOrder != null)
        {
            if ( from.Index.Count != axisEnumerationOrder.Length )
            {
                throw new ArgumentException( "There should be as many axisEnumerationOrder as there is dimensions" );
            }
            _axisEnumerationOrder = new int[axisEnumerationOrder.Length];
            axisEnumerationOrder.CopyTo(_axisEnumerationOrder, 0);
        }
        else
        {
            // The default order is 0..n-1, so axis 0 varies fastest.
            _axisEnumerationOrder = Enumerable.Range(0, from.Index.Count).ToArray();
        }

        _dimension = from.Dimension;
        _from = from.Clone();
        _to = to.Clone();

        // The extrema are built from the caller's positions. The clones above hold the same
        // values.
        _extrema = new PositionExtrema(from, to);
        _count = _extrema.PositionsCount();

        _forwardEnumerator = CreateForwardEnumerator();
        _reverseEnumerator = CreateReverseEnumerator();
        _defaultEnumerator = _forwardEnumerator;
    }

    /// <summary>
    /// Nonempty collections with more than three axes throw NotImplementedException here, during
    /// construction.
    /// </summary>
    private InternalPositionEnumerator CreateForwardEnumerator()
    {
        if (_count == 0)
        {
            return EmptyEnumerator.Instance;
        }
        if (Dimension == PositionDimension.OneDimension)
        {
            // 1D needs no axis order because there is only axis 0.
            return Enumerator_1D.Factory.CreateForwardEnumerable(_from, _to);
        }
        if (Dimension == PositionDimension.TwoDimension)
        {
            return Enumerator_2D.Factory.CreateForwardEnumerable(_from, _to, _axisEnumerationOrder);
        }
        if (Dimension == PositionDimension.ThreeDimension)
        {
            return Enumerator_3D.Factory.CreateForwardEnumerable(_from, _to, _axisEnumerationOrder);
        }

        throw new System.NotImplementedException();
    }

    private InternalPositionEnumerator CreateReverseEnumerator()
    {
        if (_count == 0)
        {
            return EmptyEnumerator.Instance;
        }
        if (Dimension == PositionDimension.OneDimension)
        {
            return Enumerator_1D.Factory.CreateBackwardEnumerable(_from, _to);
        }
        if (Dimension == PositionDimension.TwoDimension)
        {
            return Enumerator_2D.Factory.CreateBackwardEnumerable(_from, _to, _axisEnumerationOrder);
        }
        if (Dimension == PositionDimension.ThreeDimension)
        {
            return Enumerator_3D.Factory.CreateBackwardEnumerable(_from, _to, _axisEnumerationOrder);
        }

        throw new System.NotImplementedException();
    }

    /// <summary>
    /// This is a counter for one axis that runs from the from value up to the to value, inclusive.
    /// It is stored in an IAxisIndexerConstraint field, so it is boxed, and the enumerator's
    /// MoveNext and Reset calls mutate that one boxed copy.
    /// </summary>
    private struct ForwardIndexer : IAxisIndexerConstraint
    {
        private readonly long _from;
        private readonly long _to;
        private long _currentValue;
        private readonly int _axisIndexInPosition;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal ForwardIndexer(IPosition from, IPosition to, int axisIndexInPosition)
        {
            _axisIndexInPosition = axisIndexInPosition;
            _from = from.Index[_axisIndexInPosition];
            _to = to.Index[_axisIndexInPosition];
            _currentValue = _from;
        }

        public long CurrentValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return _currentValue;
            }
        }

        public int AxisIndexInPosition
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return _axisIndexInPosition;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Reset()
        {
            _currentValue = _from;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MoveNext()
        {
            // The counter compares before it increments, so the last value is still produced. For
            // from 2 and to 4, the enumerator yields 2 after Reset, then MoveNext returns true at
            // 3 and at 4, then returns false and leaves the value at 5 until the next Reset.
            var canMoveNext = (_currentValue < _to);
            _currentValue++;
            return canMoveNext;
        }
    }

    /// <summary>
    /// This runs the same inclusive range in reverse: it starts at to's value and counts down to
    /// from's. For to 4 and from 2, it yields 4, 3 and then 2.
    /// </summary>
    private struct BackwardIndexer : IAxisIndexerConstraint
    {
        private readonly long _from;
        private readonly long _to;
        private long _currentValue;
        private readonly int _axisIndexInPosition;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal BackwardIndexer(IPosition from, IPosition to, int axisIndexInPosition)
        {
            _axisIndexInPosition = axisIndexInPosition;
            _from = to.Index[_axisIndexInPosition];
            _to = from.Index[_axisIndexInPosition];
            _currentValue = _from;
        }

        public long CurrentValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return _currentValue;
            }
        }

        public int AxisIndexInPosition
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return _axisIndexInPosition;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Reset()
        {
            _currentValue = _from;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MoveNext()
        {
            // After the final false the value sits one below the low bound, and callers reset the
            // counter before it is used again.
            var canMoveNext = (_currentValue > _to);
            _currentValue--;
            return canMoveNext;
        }
    }

    /// <summary>
    /// A one-flag guard that lets a shared enumerator instance serve a single client at a time.
    /// </summary>
    private class OneInstanceChecker
    {
        private const int TRUE = 1;
        private const int FALSE = 0;

        private int _isInUse;

        protected OneInstanceChecker()
        {
            Interlocked.Exchange(ref _isInUse, FALSE);
        }

        public bool IsInUse()
        {
            return Volatile.Read(ref _isInUse) == TRUE;
        }

        /// <summary>
        /// The flag is read and then set as two separate steps. A second call made before
        /// DecrementReferenceCount throws.
        /// </summary>
        public void IncrementReferenceCount()
        {
            if (IsInUse())
            {
                throw new NotSupportedException("SimplePositionCollection enumerator supports only one client at a time.  Dispose previously used enumerator before calling again");
            }
            else
            {
                Interlocked.Exchange(ref _isInUse, TRUE);
            }
        }

        public void DecrementReferenceCount()
        {
            Interlocked.Exchange(ref _isInUse, FALSE);
        }
    }

    /// <summary>
    /// This is a stateless singleton, so its reference-count methods do nothing and any number of
    /// clients may hold it at once.
    /// </summary>
    private sealed class EmptyEnumerator : InternalPositionEnumerator
    {
        public static readonly EmptyEnumerator Instance = new();

        #region IEnumerator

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

        public Position Current => null;
        object IEnumerator.Current => null;

        #endregion IEnumerator

        public bool IsInUse()
        {
            return false;
        }

        public void IncrementReferenceCount()
        {
        }

        public void DecrementReferenceCount()
        {
        }
    }

    private class Enumerator_1D : OneInstanceChecker, InternalPositionEnumerator
    {
        private Position _currentPosition;
        private EditablePosition _cachedPosition;
        private readonly IAxisIndexerConstraint _firstAxis;
        private bool _iterationStarted;

        /// <summary>
        /// Callers get Clone() of the cached position rather than the instance itself, because each
        /// following MoveNext overwrites that instance.
        /// </summary>
        object IEnumerator.Current => _currentPosition?.Clone();
        Position IEnumerator<Position>.Current => _currentPosition?.Clone();

        private Enumerator_1D(IAxisIndexerConstraint firstAxis, PositionUnitType unit)
        {
            _firstAxis = firstAxis;
            // The cached position starts at the first axis's initial value and is then reused for
            // every step.
            _cachedPosition = new EditablePosition(new long[]{ _firstAxis.CurrentValue }, unit);
            Reset();
        }

        public bool MoveNext()
        {
            // The first call always returns true because empty ranges get EmptyEnumerator and
            // never reach this class. It resets the axis and publishes the starting corner.
            if (!_iterationStarted)
            {
                _iterationStarted = true;
                _currentPosition = _cachedPosition;
                _firstAxis.Reset();
                UpdateCachedPosition();
                return true;
            }

            if (_firstAxis.MoveNext())
            {
                UpdateCachedPosition();
                return true;
            }

            _currentPosition = null;
            return false;
        }

        public void Reset()
        {
            _firstAxis.Reset();
            _iterationStarted = false;
            _currentPosition = null;
        }

        public void Dispose()
        {
            Reset();
            // Reset runs before the in-use flag is cleared, so the next client starts from the
            // beginning.
            DecrementReferenceCount();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void UpdateCachedPosition()
        {
            // The value is written through the live list, and the release that follows rebuilds
            // the position's hash.
            _cachedPosition.DangerousGetAccessToIndex()[0] = _firstAxis.CurrentValue;
            _cachedPosition.DangerousReleaseAccessToIndex();
        }

        public static class Factory
        {
            public static Enumerator_1D CreateForwardEnumerable(IPosition from, IPosition to)
            {
                var firstAxis = new ForwardIndexer(from, to, 0);
                return new Enumerator_1D(firstAxis, from.Unit);
            }

            public static Enumerator_1D CreateBackwardEnumerable(IPosition from, IPosition to)
            {
                var firstAxis = new BackwardIndexer(from, to, 0);
                return new Enumerator_1D(firstAxis, from.Unit);
            }
        }
    }

    private sealed class Enumerator_2D : OneInstanceChecker, InternalPositionEnumerator
    {
        private Position _currentPosition;
        private EditablePosition _cachedPosition;
        private readonly IAxisIndexerConstraint _firstAxis;
        private readonly IAxisIndexerConstraint _secondAxis;
        private bool _iterationStarted;

        object IEnumerator.Current => _currentPosition?.Clone();
        Position IEnumerator<Position>.Current => _currentPosition?.Clone();

        private Enumerator_2D(IAxisIndexerConstraint firstAxis, IAxisIndexerConstraint secondAxis, PositionUnitType unit)
        {
            _firstAxis = firstAxis;
            _secondAxis = secondAxis;
            _cachedPosition = new EditablePosition(new long[] { _firstAxis.CurrentValue, _secondAxis.CurrentValue }, unit);
            Reset();
        }

        /// <summary>
        /// The axes behave like an odometer, with the first axis varying fastest. With order {1,0}
        /// and corners (0,0) to (1,1), the sequence is (0,0), (0,1), (1,0), (1,1).
        /// </summary>
        public bool MoveNext()
        {
            if (!_iterationStarted)
            {
                _iterationStarted = true;
                _currentPosition = _cachedPosition;
                _firstAxis.Reset();
                _secondAxis.Reset();
                UpdateCachedPosition();
                return true;
            }

            if (_firstAxis.MoveNext())
            {
                UpdateCachedPosition();
                return true;
            }
            // When the first axis runs out, the second axis steps once and the first axis restarts
            // from its starting value.
            if (_secondAxis.MoveNext())
            {
                _firstAxis.Reset();
                UpdateCachedPosition();
                return true;
            }

            _currentPosition = null;
            return false;
        }

        /// <summary>
        /// The axis counters are not touched here because the first MoveNext resets them before
        /// producing anything.
        /// </summary>
        public void Reset()
        {
            _iterationStarted = false;
            _currentPosition = null;
        }

        public void Dispose()
        {
            Reset();
            DecrementReferenceCount();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void UpdateCachedPosition()
        {
            // The axis order maps each counter to its slot in the position, so the counters are
            // written by position axis and not by their place in the order.
            List<long> target = _cachedPosition.DangerousGetAccessToIndex();
            target[_firstAxis.AxisIndexInPosition] = _firstAxis.CurrentValue;
            target[_secondAxis.AxisIndexInPosition] = _secondAxis.CurrentValue;
            _cachedPosition.DangerousReleaseAccessToIndex();
        }

        public static class Factory
        {
            public static Enumerator_2D CreateForwardEnumerable(IPosition from, IPosition to, int[] axisEnumerationOrder)
            {
                var firstAxis = new ForwardIndexer(from, to, axisEnumerationOrder[0]);
                var secondAxis = new ForwardIndexer(from, to, axisEnumerationOrder[1]);
                return new Enumerator_2D(firstAxis, secondAxis, from.Unit);
            }

            public static Enumerator_2D CreateBackwardEnumerable(IPosition from, IPosition to, int[] axisEnumerationOrder)
            {
                var firstAxis = new BackwardIndexer(from, to, axisEnumerationOrder[0]);
                var secondAxis = new BackwardIndexer(from, to, axisEnumerationOrder[1]);
                return new Enumerator_2D(firstAxis, secondAxis, from.Unit);
            }
        }
    }

    private sealed class Enumerator_3D : OneInstanceChecker, InternalPositionEnumerator
    {
        private Position _currentPosition;
        private EditablePosition _cachedPosition;
        private readonly IAxisIndexerConstraint _firstAxis;
        private readonly IAxisIndexerConstraint _secondAxis;
        private readonly IAxisIndexerConstraint _thirdAxis;
        private bool _iterationStarted;

        object IEnumerator.Current => _currentPosition?.Clone();
        Position IEnumerator<Position>.Current => _currentPosition?.Clone();

        private Enumerator_3D(IAxisIndexerConstraint firstAxis, IAxisIndexerConstraint secondAxis, IAxisIndexerConstraint thirdAxis, PositionUnitType unit)
        {
            _firstAxis = firstAxis;
            _secondAxis = secondAxis;
            _thirdAxis = thirdAxis;
            _cachedPosition = new EditablePosition(new long[] { _firstAxis.CurrentValue, _secondAxis.CurrentValue, _thirdAxis.CurrentValue }, unit);
            Reset();
        }

        /// <summary>
        /// This follows the same odometer pattern as 2D, with a third, slowest axis. When it steps,
        /// both faster axes restart.
        /// </summary>
        public bool MoveNext()
        {
            if (!_iterationStarted)
            {
                _iterationStarted = true;
                _currentPosition = _cachedPosition;
                _firstAxis.Reset();
                _secondAxis.Reset();
                _thirdAxis.Reset();
                UpdateCachedPosition();
                return true;
            }

            if (_firstAxis.MoveNext())
            {
                UpdateCachedPosition();
                return true;
            }
            if (_secondAxis.MoveNext())
            {
                _firstAxis.Reset();
                UpdateCachedPosition();
                return true;
            }
            if (_thirdAxis.MoveNext())
            {
                _firstAxis.Reset();
                _secondAxis.Reset();
                UpdateCachedPosition();
                return true;
            }

            _currentPosition = null;
            return false;
        }

        public void Reset()
        {
            _iterationStarted = false;
            _currentPosition = null;
        }

        public void Dispose()
        {
            Reset();
            DecrementReferenceCount();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void UpdateCachedPosition()
        {
            List<long> target = _cachedPosition.DangerousGetAccessToIndex();
            target[_firstAxis.AxisIndexInPosition] = _firstAxis.CurrentValue;
            target[_secondAxis.AxisIndexInPosition] = _secondAxis.CurrentValue;
            target[_thirdAxis.AxisIndexInPosition] = _thirdAxis.CurrentValue;
            _cachedPosition.DangerousReleaseAccessToIndex();
        }

        public static class Factory
        {
            public static Enumerator_3D CreateForwardEnumerable(IPosition from, IPosition to, int[] axisEnumerationOrder)
            {
                var firstAxis = new ForwardIndexer(from, to, axisEnumerationOrder[0]);
                var secondAxis = new ForwardIndexer(from, to, axisEnumerationOrder[1]);
                var thirdAxis = new ForwardIndexer(from, to, axisEnumerationOrder[2]);
                return new Enumerator_3D(firstAxis, secondAxis, thirdAxis, from.Unit);
            }

            public static Enumerator_3D CreateBackwardEnumerable(IPosition from, IPosition to, int[] axisEnumerationOrder)
            {
                var firstAxis = new BackwardIndexer(from, to, axisEnumerationOrder[0]);
                var secondAxis = new BackwardIndexer(from, to, axisEnumerationOrder[1]);
                var thirdAxis = new BackwardIndexer(from, to, axisEnumerationOrder[2]);
                return new Enumerator_3D(firstAxis, secondAxis, thirdAxis, from.Unit);
            }
        }
    }
}
