using Minoza.DataComponent;
using Minoza.RAWCycleDataFile.InternalInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.RAWCycleDataFile;

/// <summary>
/// The positions a stream holds inside the box between two corners, walked like
/// SimplePositionCollection: the first axis changes fastest. The positions are taken when the
/// collection is built.
/// </summary>
internal class SparsePositionCollection : IPositionCollection
{
    private readonly PositionExtrema _box;
    private readonly List<Position> _positions;

    public SparsePositionCollection(IStreamPositionsAccessor accessor, Position from, Position to)
    {
        if (accessor == null) { throw new ArgumentNullException(nameof(accessor)); }
        if (from == null) { throw new ArgumentNullException(nameof(from)); }
        if (to == null) { throw new ArgumentNullException(nameof(to)); }
        if (from.Dimension != to.Dimension) { throw new ArgumentException("Position from and to must have the same dimension"); }

        Dimension = from.Dimension;
        _box = new PositionExtrema(from, to);
        _positions = Order(accessor.GetAllPositionsInNaturalOrder().Where(p => p.Dimension == Dimension && _box.IsPositionInside(p))).ToList();
    }

    public PositionDimension Dimension { get; }

    public int Count => _positions.Count;

    public bool Contains(Position position)
    {
        if (position == null) { throw new ArgumentNullException(nameof(position)); }
        return position.Dimension == Dimension && _box.IsPositionInside(position) && _positions.Contains(position);
    }

    public IEnumerator<Position> GetEnumerator() => _positions.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    protected virtual IEnumerable<Position> Order(IEnumerable<Position> positions)
    {
        // The last axis is the slowest, so it is the first sort key.
        IOrderedEnumerable<Position> ordered = null;
        for (int axis = (int)Dimension - 1; axis >= 0; axis--)
        {
            int key = axis;
            ordered = ordered == null ? positions.OrderBy(p => p.Index[key]) : ordered.ThenBy(p => p.Index[key]);
        }
        return ordered ?? positions;
    }
}

/// <summary>
/// The same positions as SparsePositionCollection, in the order the stream recorded them.
/// </summary>
internal sealed class NaturalOrderSparsePositionCollection : SparsePositionCollection
{
    public NaturalOrderSparsePositionCollection(IStreamPositionsAccessor accessor, Position from, Position to) : base(accessor, from, to)
    {
    }

    protected override IEnumerable<Position> Order(IEnumerable<Position> positions) => positions;
}
