/*
 * Wraps a fixed list of positions as an IPositionCollection. The dimension is taken from the first
 * element, and an empty list reports Empty.
 */
using Minoza.DataComponent;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.RawCycleFile;

public class PositionCollection : IPositionCollection
{
    private IReadOnlyList<Position> _positions;

    internal PositionCollection( IReadOnlyList<Position> positions )
    {
        _positions = positions;
    }

    #region IPositionsCollection implementation

    public PositionDimension Dimension => _positions.Count == 0 ? PositionDimension.Empty : _positions.First().Dimension;

    public bool Contains( Position position )
    {
        // Membership is a linear search that uses the positions' own equality.
        return _positions.Contains( position );
    }

    #endregion IPositionsCollection implementation

    #region IReadOnlyCollection<Position>

    public int Count => _positions.Count;

    public IEnumerator<Position> GetEnumerator()
    {
        return _positions.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
    #endregion IReadOnlyCollection<Position>
}
