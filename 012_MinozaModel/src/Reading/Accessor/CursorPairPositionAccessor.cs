/*
 * Reports a cursor pair's delta property as a numeric reading, disposing the pair itself when
 * disposed.
 */
using Minoza.Model.Position;

namespace Minoza.Model.Reading.Accessor
{
    internal class CursorPairPositionAccessor : NumericReadingAccessor
    {
        private readonly IPositionPairWithDelta _positionPair;

        public CursorPairPositionAccessor(IPositionPairWithDelta positionPair) : base(positionPair.Delta)
        {
            _positionPair = positionPair;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The pair is disposed before the base class removes its subscription to the
                // pair's delta property.
                _positionPair.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
