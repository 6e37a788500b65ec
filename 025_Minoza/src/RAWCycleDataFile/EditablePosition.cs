/*
 * A mutable Position whose index values and unit can be overwritten in place. Every method that
 * writes _index finishes by refreshing _hashCode, either by calling BuildHashCode or by copying
 * the source's hash, so the cached hash keeps matching the contents. The Dangerous pair hands out
 * the live list and rebuilds the hash afterwards, and ScopedDangerousAccess ties that release to a
 * using block.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.Extension;
using System;
using System.Collections.Generic;

namespace Minoza.RAWCycleDataFile;

public class EditablePosition : Position
{
    public EditablePosition( Position position ) : base(position.Unit)
    {
        // The index is sized to the source's length first because CopyFrom throws unless both
        // lengths already match.
        ResizeIndex( position.Index.Count );
        CopyFrom( position );
    }

    public EditablePosition() : base( default( PositionUnitType ) )
    {
    }

    public EditablePosition( PositionUnitType unit ) : base(unit)
    {
    }

    public EditablePosition( IReadOnlyCollection<long> indexes, PositionUnitType unit ) : base(indexes, unit)
    {
    }

    /// <summary>
    /// After the length change the hash is rebuilt, so GetHashCode reflects the new contents.
    /// </summary>
    public void ResizeIndex( int indexSize )
    {
        _index.Resize( indexSize, 0L );
        _hashCode = BuildHashCode();
    }

    public void ClearIndex()
    {
        _index.Clear();
        _hashCode = BuildHashCode();
    }

    /// <summary>
    /// The index lengths must already be equal. Each axis value and the unit are copied, and the
    /// source's cached hash is taken as is instead of being rebuilt.
    /// </summary>
    public void CopyFrom( Position other )
    {
        if( _index.Count != other.Index.Count )
        {
            throw new ArgumentException( "Incompatible positions dimensions" );
        }

        for( var dimensionIndex = 0 ; dimensionIndex < _index.Count ; dimensionIndex++ )
        {
            _index[ dimensionIndex ] = other.Index[ dimensionIndex ];
        }

        Unit = other.Unit;
        _hashCode = other.GetHashCode();
    }

    /// <summary>
    /// This uses the same rule as CopyFrom, so the destination must already have this position's
    /// index length.
    /// </summary>
    public void CopyTo( EditablePosition destination )
    {
        destination.CopyFrom( this );
    }

    /// <summary>
    /// Only the first _index.Count values are read, so extra array items are ignored. An array
    /// shorter than the index throws IndexOutOfRangeException.
    /// </summary>
    public void CopyFrom(long[] values)
    {
        if( values == null)
        {
            throw new ArgumentNullException( nameof( values ) );
        }

        for( int dimension = 0 ; dimension < _index.Count ; dimension++ )
        {
            _index[ dimension ] = values[ dimension ];
        }
        _hashCode = BuildHashCode();
    }

	/// <summary>
	/// Each axis is raised to the other position's value where that value is larger. For example,
	/// (3,7) with (5,2) becomes (5,7) and returns true. An empty position instead adopts a copy of
	/// the other's index. The hash is rebuilt only when some axis changed.
	/// </summary>
	public bool Max( IPosition other )
    {
        if( other == null ) { throw new ArgumentNullException( nameof( other ) ); }
        if( Unit != other.Unit ) { throw new ArgumentException( "Comparison of incompatible positions units" ); }
        if( other.Dimension == PositionDimension.Empty ) { throw new ArgumentException( "Other position not initialized" ); }

        if( Dimension == PositionDimension.Empty )
        {
            _index = new List<long>( other.Index );
            _hashCode = other.GetHashCode();
            return true;
        }
        if( Dimension != other.Dimension ) { throw new ArgumentException( "Comparison of incompatible positions dimensions.  Descriptors has changed and Process.Initialise() was not called?" ); }

        var isGreater = false;
        for( int axisIndex = 0 ; axisIndex < _index.Count ; axisIndex++ )
        {
            if( other.Index[ axisIndex ] > _index[ axisIndex ] )
            {
                isGreater = true;
                _index[ axisIndex ] = other.Index[ axisIndex ];
            }
        }

        if( isGreater )
        {
            _hashCode = BuildHashCode();
        }

        return isGreater;
    }

    /// <summary>
    /// This mirrors Max, lowering each axis where the other's value is smaller. For example, (3,7)
    /// with (5,2) becomes (3,2) and returns true.
    /// </summary>
    public bool Min( IPosition other )
    {
        if( other == null ) { throw new ArgumentNullException( nameof( other ) ); }
        if( Unit != other.Unit ) { throw new ArgumentException( "Comparison of incompatible positions units" ); }
        if( other.Dimension == PositionDimension.Empty ) { throw new ArgumentException( "Other position not initialized" ); }

        if( Dimension == PositionDimension.Empty )
        {
            _index = new List<long>( other.Index );
            _hashCode = other.GetHashCode();
            return true;
        }
        if( Dimension != other.Dimension ) { throw new ArgumentException( "Comparison of incompatible positions dimensions.  Descriptors has changed and Process.Initialise() was not called?" ); }

        var isLesser = false;
        for( int axisIndex = 0 ; axisIndex < _index.Count ; axisIndex++ )
        {
            if( other.Index[ axisIndex ] < _index[ axisIndex ] )
            {
                isLesser = true;
                _index[ axisIndex ] = other.Index[ axisIndex ];
            }
        }

        if( isLesser )
        {
            _hashCode = BuildHashCode();
        }

        return isLesser;
    }

    // -SPECIAL , you should not access it

    /// <summary>
    /// POSITION MUTABILITY : Be carefull of thread-safety you should be the only one use this position
    /// ReEnableCaching is required after beeing acceed to index
    /// </summary>
    public List<long> DangerousGetAccessToIndex()
    {
        // Writes through this list do not update _hashCode until DangerousReleaseAccessToIndex is
        // called.
        return _index;
    }

    /// <summary>
    /// ReEnable caching, and do so allowed actions (ie GetHashCode can be correctly compute, etc...)
    /// </summary>
    public void DangerousReleaseAccessToIndex()
    {
        _hashCode = BuildHashCode();
    }

    /// <summary>
    /// Use this in a using block so that Dispose always rebuilds the hash after the index has been
    /// edited through Index.
    /// </summary>
    public class ScopedDangerousAccess : IDisposable
    {
        private EditablePosition _pos;
        public List<long> Index { get; private set; }

        public ScopedDangerousAccess( EditablePosition pos )
        {
            _pos = pos;
            Index = _pos.DangerousGetAccessToIndex();
        }

        public void Dispose()
        {
            _pos.DangerousReleaseAccessToIndex();
            _pos = null;
            Index = null;
        }
    }

}
