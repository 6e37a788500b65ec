using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Weld section holding a bounded height; every change is reported through GeometryChanged so
    /// the owning weld can rebuild its shape.
    /// </summary>
    public class WeldSection : IWeldSection
    {
        #region Static Members

        public const double MinimalHeight = 0.0;

        #endregion

        #region Private Members

        private double _heightValue;
        private readonly BoundedValue<double> _height;

        #endregion

        #region Events

        internal event Action GeometryChanged;

        #endregion

        #region Properties

        IBoundedValue<double> IWeldSection.Height
        {
            get { return _height; }
        }

        internal BoundedValue<double> Height
        {
            get { return _height; }
        }

        #endregion

        #region Constructor

        internal WeldSection(WeldSectionSetup weldSectionSetup, double maximalHeight, bool heightReadonly)
        {
            _heightValue = weldSectionSetup.Height;
            _height = new BoundedValueBuilder<double>()
                .SetValue(() => _heightValue, SetHeight)
                .SetFullBoundary(MinimalHeight, maximalHeight)
                .SetReadOnly(heightReadonly)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
        }

        #endregion

        #region Private Methods

        private void SetHeight(double height)
        {
            _heightValue = height;
            UpdateWeldGeometry();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Tells the owning weld that this section changed.
        /// </summary>
        protected void UpdateWeldGeometry()
        {
            GeometryChanged?.Invoke();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null for a null section; otherwise a snapshot of the current height.
        /// </summary>
        internal static WeldSectionSetup ExtractSetup(IWeldSection weldSection)
        {
            if (weldSection == null)
            {
                return null;
            }
            return new WeldSectionSetup
            {
                Height = weldSection.Height.Value
            };
        }

        #endregion
    }
}
