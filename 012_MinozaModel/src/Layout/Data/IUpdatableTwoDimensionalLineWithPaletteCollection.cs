using Minoza.BusinessCore.Data;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// A line collection that follows the A-scan of its context in each new formation.
    /// </summary>
    internal interface IUpdatableTwoDimensionalLineWithPaletteCollection : ITwoDimensionalLineWithPaletteCollection
    {
        void UpdateSource(IAScanFormation aScanFormation);
    }
}
