/*
 * Extends the A-scan position accessor so that its source A-scan can be replaced.
 */
using Minoza.BusinessCore.Data;

namespace Minoza.Model.Layout.Data
{
    internal interface IUpdatableAScanPositionAccessor : IAscanPositionAccessor
    {
        void UpdateSource (IAScan businessAScan);
    }
}
