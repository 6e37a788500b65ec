/*
 * Wraps a business angular weld section as a presentation model. The base class supplies the
 * shared weld-section properties, and this class adds an editable angle property in degrees.
 * UpdateBusinessAngularWeldSection, SetReadOnly and Dispose each handle the base state first and
 * then the angle.
 */
namespace Minoza.Model.Specimen
{
    using System;
    using System.Collections.Generic;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Diagnostic;

    /// <summary>
    /// A weld welded at angle.
    /// </summary>
    public class AngularWeldSection : WeldSection, IAngularWeldSection
    {
        /// <summary>
        /// Step sizes for the angle in degrees. They are shared by every instance and passed as the
        /// degree unit's increment set when the angle property is built.
        /// </summary>
        private static readonly IReadOnlyCollection<double> IncrementsDegree = new[] { .1, 1, 5 };
        private readonly NumericProperty<double> _angle;

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="businessAngularWeldSection">The business angular weld section.</param>
        /// <param name="defaultMmIncrement">The MM increment</param>
        /// <param name="defaultInchIncrement">The inch increment</param>
        public AngularWeldSection(BusinessCore.Specimen.IAngularWeldSection businessAngularWeldSection, double defaultMmIncrement, double defaultInchIncrement)
            : base(businessAngularWeldSection, defaultMmIncrement, defaultInchIncrement)
        {
            // The base constructor has already received the argument when this check runs, so a
            // null reaches the base first. Here the check guards the Angle read below.
            if (businessAngularWeldSection == null)
            {
                throw new ArgumentNullException(nameof(businessAngularWeldSection));
            }

            // The angle property starts from the business angle, is writable, and gets degree as
            // its only registered unit, using the increments above.
            _angle = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(businessAngularWeldSection.Angle)
                .SetReadonly(false)
                .AddUnitParameters(BaseUtil.Net.Unit.UnitType.Degree, IncrementsDegree, 1d, 1)
                .SetUnit(BaseUtil.Net.Unit.UnitType.Degree)
                .BuildResult("Angle_Property");

            _angle.UpdateDebugInformation(GetType().FullName, ".ctor");
        }

        /// <inheritdoc />
        public INumericProperty<double> Angle => _angle;

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The angle is disposed only on explicit disposal, and before the base releases its
            // own state.
            if (disposing)
            {
                _angle.Dispose();
            }

            base.Dispose(disposing);
        }

        internal void UpdateBusinessAngularWeldSection(BusinessCore.Specimen.IAngularWeldSection businessAngularWeldSection)
        {
            UpdateBusinessWeldSection(businessAngularWeldSection);

            // The base weld fields are refreshed first, then the angle is written through
            // BoundedValue.
            _angle.BoundedValue = businessAngularWeldSection.Angle;
        }

        internal override void SetReadOnly(bool isReadOnly)
        {
            base.SetReadOnly(isReadOnly);

            // Read-only state is applied to the base properties and to the angle alike, so the
            // whole section locks or unlocks together.
            _angle.IsReadOnly = isReadOnly;
        }
    }
}
