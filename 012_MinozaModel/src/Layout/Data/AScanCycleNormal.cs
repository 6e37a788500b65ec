using System.Drawing;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Data;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Color = BaseUtil.Net.Value.Presentation.Color;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// Default implementation of AScanCycle data acquisition extracts useful values from AScan (integrates cursors on data).
    /// </summary>
    internal class AScanCycleNormal : AScanCycle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AScanCycleNormal" /> class.
        /// </summary>
        /// <param name="percentageMode">Represents the percentage of extracting data.</param>
        public AScanCycleNormal(float percentageMode)
            : base(percentageMode)
        {
        }

        /// <summary>
        /// Each curve shows the raw positions of the business A-scan, with no depth projection.
        /// </summary>
        protected override AScanTwoDimensionalDataSet CreateCurve(int id, Color displayColor, IAScan ascan, float percentageMode)
        {
            return new AScanTwoDimensionalDataSetNormal(id, displayColor, ascan, percentageMode);
        }
    }
}
