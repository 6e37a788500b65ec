/*
 * Reports a single cursor's position property as a numeric reading and owns the position accessor,
 * disposing it before the base class removes its property-change subscription.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Position;

namespace Minoza.Model.Reading.Accessor
{
    internal class CursorPositionAccessor : NumericReadingAccessor, ICursorPositionAccessor
    {
        private readonly IPositionAccessor _positionAccessor;

        public CursorPositionAccessor(IPositionAccessor positionAccessor)
            : base(positionAccessor.Position)
        {
            _positionAccessor = positionAccessor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _positionAccessor.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
