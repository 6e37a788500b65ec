using Minoza.BusinessCore.Data;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// Data set based on normal AScan.
    /// </summary>
    internal class AScanTwoDimensionalDataSetNormal : AScanTwoDimensionalDataSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AScanTwoDimensionalDataSetNormal" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="displayColor">The display color.</param>
        /// <param name="businessAScan">The business AScan.</param>
        /// <param name="percentageMode">Value of the percentage mode.</param>
        public AScanTwoDimensionalDataSetNormal(int id, Color displayColor, IAScan businessAScan, float percentageMode)
            : base(id, displayColor, businessAScan, percentageMode)
        {
            // The raw positions feed both the data set and the accessor, which shows them without
            // projection.
            var positionReadonlyList = new BusinessAScanPositionReadonlyList(businessAScan);
            var positionsAccessor = new AScanPositionAccessorNormal(positionReadonlyList, businessAScan);
            Initialize(positionReadonlyList, positionsAccessor);
        }
    }
}
