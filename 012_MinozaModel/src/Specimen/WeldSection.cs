/*
 * Wraps the height of a business weld section in a unit-aware numeric property that its owner can
 * rebind to another business section and lock or unlock. The caller supplies the default step for
 * each unit, while the step lists are shared by all instances.
 */
namespace Minoza.Model.Specimen
{
    using System;
    using System.Collections.Generic;

    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;

    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Diagnostic;
    using Minoza.Model.Tool;

    public class WeldSection : IWeldSection, IDisposable
    {
        #region The fields

        private readonly BaseUtil.Net.Value.Presentation.NumericProperty<double> _height;

        #endregion

        #region The properties

        public BaseUtil.Net.Value.Presentation.INumericProperty<double> Height => _height;

        #endregion

        #region ctor(s)

        /// <summary>
        /// Height starts editable; defaultMmIncrement and defaultInchIncrement pick the initial
        /// step from the shared millimetre and inch lists.
        /// </summary>
        public WeldSection
            (
            Minoza.BusinessCore.Specimen.IWeldSection businessWeldSection,
            double defaultMmIncrement,
            double defaultInchIncrement
            )
        {
            if (businessWeldSection == null)
            {
                throw new ArgumentNullException(nameof(businessWeldSection));
            }

            _height = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(businessWeldSection.Height)
                .SetReadonly(false)
                .AddUnitParameters(UnitType.Millimeter, IncrementsMm, defaultMmIncrement, 2)
                .AddUnitParameters(UnitType.Inch, IncrementsInch, defaultInchIncrement, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .BuildResult("Height_Property");
            _height.UpdateDebugInformation(this.GetType().FullName);
        }

        #endregion

        #region The methods

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the height property only when called through Dispose, not from a finalizer
        /// path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _height?.Dispose();
            }
        }

        /// <summary>
        /// Keeps the same Height property object and only changes its source value.
        /// </summary>
        internal void UpdateBusinessWeldSection(Minoza.BusinessCore.Specimen.IWeldSection businessWeldSection)
        {
            _height.BoundedValue = businessWeldSection.Height;
        }

        /// <summary>
        /// Virtual, so a derived section can lock more values along with the height.
        /// </summary>
        internal virtual void SetReadOnly(bool isReadOnly)
        {
            _height.IsReadOnly = isReadOnly;
        }

        #endregion

        #region The constants

        /// <summary>
        /// Millimetre step choices, static and so shared by every section instance.
        /// </summary>
        private static readonly IReadOnlyCollection<double> IncrementsMm = new[]
            {
                0.01,
                0.1,
                1.0,
                10.0
            };

        /// <summary>
        /// Inch step choices, used when the distance unit is inches.
        /// </summary>
        private static readonly IReadOnlyCollection<double> IncrementsInch = new[]
            {
                0.001,
                0.005,
                0.05,
                0.5,
                1.0
            };

        #endregion
    }
}
