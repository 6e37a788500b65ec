namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    using System.Security.AccessControl;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Data;
    using BaseUtil.Net.Value.Presentation;

    using FoundationCLI.Geometry3D;

    /// <summary>
    /// Defines a TFM Computation Zone interface used for computing best computation zone.
    /// </summary>
    public interface IComputationZone
    {
        #region Events

        /// <summary>
        /// Raised when a computation zone property changed.
        /// </summary>
        event System.EventHandler ComputationZoneChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the X datum offset of the computation zone.
        /// </summary>
        INumericProperty<double> ScanOffset
        {
            // Implementations raise ComputationZoneChanged when this or any other zone property
            // changes, so listeners need no per-property subscription.
            get;
        }

        /// <summary>
        /// Gets the minimum index value.
        /// </summary>
        INumericProperty<double> IndexMinimum
        {
            // The normal and volumetric bounds are separate properties, so code that switches mode
            // must read the matching pair.
            get;
        }

        /// <summary>
        /// Gets the minimum index value in volumetric mode.
        /// </summary>
        INumericProperty<double> VolumetricIndexMinimum
        {
            get;
        }

        /// <summary>
        /// Gets the maximum index value.
        /// </summary>
        INumericProperty<double> IndexMaximum
        {
            get;
        }

        /// <summary>
        /// Gets the maximum index value in volumetric mode.
        /// </summary>
        INumericProperty<double> VolumetricIndexMaximum
        {
            // Changing any index bound or step can change IndexCount, which callers must re-read
            // instead of caching.
            get;
        }

        /// <summary>
        /// Gets the intensity of the bidirectional increase or decrease of index.
        /// </summary>
        INumericProperty<double> IndexStep
        {
            get;
        }

        /// <summary>
        /// Gets the total number of index position in TFM grid (this is a read-only value).
        /// </summary>
        INumericProperty<int> IndexCount
        {
            // Derived from the index bounds and step, so clients should not try to set it.
            get;
        }

        /// <summary>
        /// Gets the minimum depth value.
        /// </summary>
        INumericProperty<double> DepthMinimum
        {
            get;
        }

        /// <summary>
        /// Gets the minimum depth value in volumetric mode.
        /// </summary>
        INumericProperty<double> VolumetricDepthMinimum
        {
            get;
        }

        /// <summary>
        /// Gets the maximum depth value.
        /// </summary>
        INumericProperty<double> DepthMaximum
        {
            get;
        }

        /// <summary>
        /// Gets the maximum depth value in volumetric mode.
        /// </summary>
        INumericProperty<double> VolumetricDepthMaximum
        {
            get;
        }

        /// <summary>
        /// Gets the intensity of the bidirectional increase or decrease of depth.
        /// </summary>
        INumericProperty<double> DepthStep
        {
            get;
        }

        /// <summary>
        /// Gets the total number of depth position in TFM grid (this is a read-only value).
        /// </summary>
        INumericProperty<int> DepthCount
        {
            // Derived from the depth bounds and step, so it follows any change to them.
            get;
        }

        /// <summary>
        /// Gets the resolution of TFM grid.
        /// </summary>
        INumericProperty<double> Step
        {
            // This grid resolution is distinct from IndexStep and DepthStep, which set the step
            // size along each axis.
            get;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the status of the computation zone (it that valid or not).
        /// </summary>
        /// <returns>The status of the computation zone (it that valid or not).</returns>
        IComputationZoneStatus GetStatus();

        /// <summary>
        /// Adjust the existing computation zone to a valid one.
        /// </summary>
        /// <param name="partialZoneMinIndex">How to adjust computation zone, new minimum index.</param>
        /// <param name="partialZoneMaxIndex">How to adjust computation zone, new maximum index.</param>
        void Adjust(NumericValueData<double> partialZoneMinIndex, NumericValueData<double> partialZoneMaxIndex);

        /// <summary>
        /// Find the column index nearest to the surface index position.
        /// </summary>
        /// <param name="surfaceIndexPosition">Surface index position of the column.</param>
        /// <returns>The column index nearest to the surface index position.</returns>
        int FindNearestColumnIndex(double surfaceIndexPosition);

        /// <summary>
        /// Gets the the surface first echo position of a column.
        /// </summary>
        /// <param name="columnIndex">Index of the column used to compute TFM.</param>
        /// <returns>The surface first echo position.</returns>
        Point GetSurfacePointForColumnAtMinimumDepth(int columnIndex);

        /// <summary>
        /// Gets the the surface first echo position of a column.
        /// </summary>
        /// <param name="columnIndex">Index of the column used to compute TFM.</param>
        /// <returns>The surface first echo position.</returns>
        Point GetSurfacePointForColumnAtMaximumDepth(int columnIndex);
        #endregion
    }
}
