using Minoza.BusinessCore.Data;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// Data set based on projected AScan.
    /// </summary>
    internal class AScanTwoDimensionalDataSetProjected : AScanTwoDimensionalDataSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AScanTwoDimensionalDataSetProjected" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="displayColor">The display color.</param>
        /// <param name="businessAScan">The business AScan.</param>
        /// <param name="percentageMode">Value of the percentage mode.</param>
        /// <param name="formationStart">The formation start.</param>
        /// <param name="formationRange">The formation range.</param>
        /// <param name="correctionType">The correction type to be applied.</param>
        /// <param name="velocity">The velocity.</param>
        public AScanTwoDimensionalDataSetProjected(
            int id,
            Color displayColor,
            IAScan businessAScan,
            float percentageMode,
            INumericProperty<double> formationStart,
            INumericProperty<double> formationRange,
            IChoiceProperty<UltrasoundCorrectionType> correctionType,
            INumericProperty<double> velocity)
            : base(id, displayColor, businessAScan, percentageMode)
        {
            // Same position list as the normal data set; only the accessor differs, and it
            // projects positions to depth.
            var positionReadonlyList = new BusinessAScanPositionReadonlyList(businessAScan);
            var positionsAccessor = new AScanPositionAccessorProjected(positionReadonlyList, businessAScan, formationStart, formationRange, correctionType, velocity);
            Initialize(positionReadonlyList, positionsAccessor);
        }
    }
}
