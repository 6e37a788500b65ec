using System.Drawing;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Data;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using UltrasoundFoundation;
using Color = BaseUtil.Net.Value.Presentation.Color;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// A AScan cycle where the X (abscisse) axis represent depth rather then time.
    /// </summary>
    internal class AScanCycleProjected : AScanCycle
    {
        /// <summary>
        /// The date of formation start.
        /// </summary>
        private readonly INumericProperty<double> _formationStart;

        /// <summary>
        /// The date of formation end. (Adding to FormationStart gives the end date formation).
        /// </summary>
        private readonly INumericProperty<double> _formationRange;

        /// <summary>
        /// The correction type to be applied.
        /// </summary>
        private readonly IChoiceProperty<UltrasoundCorrectionType> _correctionType;

        /// <summary>
        /// The velocity.
        /// </summary>
        private readonly INumericProperty<double> _velocity;

        /// <summary>
        /// Initializes a new instance of the <see cref="AScanCycleProjected" /> class.
        /// </summary>
        /// <param name="percentageMode">Represents the percentage of extracting data.</param>
        /// <param name="formationStart">The date of formation start.</param>
        /// <param name="formationRange">The date of formation end. (Adding to FormationStart gives the end date of formation).</param>
        /// <param name="correctionType">The correction type to be applied.</param>
        /// <param name="velocity">The velocity.</param>
        public AScanCycleProjected(
            float percentageMode,
            INumericProperty<double> formationStart,
            INumericProperty<double> formationRange,
            IChoiceProperty<UltrasoundCorrectionType> correctionType,
            INumericProperty<double> velocity)
            : base(percentageMode)
        {
            // The properties are stored as given and only passed to each curve at creation; each
            // curve's accessor subscribes to their changes on its own.
            _formationStart = formationStart;
            _formationRange = formationRange;
            _correctionType = correctionType;
            _velocity = velocity;
        }

        protected override AScanTwoDimensionalDataSet CreateCurve(int id, Color displayColor, IAScan ascan, float percentageMode)
        {
            // Every curve in this cycle shares the same property instances, so one change to
            // velocity or formation updates all of them.
            return new AScanTwoDimensionalDataSetProjected(id, displayColor, ascan, percentageMode, _formationStart, _formationRange, _correctionType, _velocity);
        }
    }
}
