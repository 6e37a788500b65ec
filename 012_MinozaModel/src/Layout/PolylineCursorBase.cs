namespace Minoza.Model.Layout
{
    /// <summary>
    /// Base class concretizing a polyline cursor, providing defaults for some optional properties.
    /// </summary>
    public abstract class PolylineCursorBase
    {
        /// <summary>
        /// Override this property to define where the cursor label stack shall be anchored.
        /// If <see cref="Controls.IControlInteraction"/> needs to be overriden as well, <see cref="LabelStackAnchor.ControlHandle"/>
        /// is the most likely good value.
        /// </summary>
        public virtual LabelStackAnchor LabelStackAnchor => LabelStackAnchor.TopLeft;

        /// <summary>
        /// Override this property to make the polyline supports click and/or drag operation from the user.
        /// </summary>
        public virtual Minoza.Model.Layout.Controls.IControlInteraction ControlInteraction => null;

        /// <summary>
        /// 3-dimensional anchor point to be used by the parent <see cref="Layout3D"/>, if any.
        /// </summary>
        /// <remarks>
        /// Default implementation returns <c>null</c>.
        /// </remarks>
        public virtual System.Nullable<System.Windows.Media.Media3D.Vector3D> ProjectedThreeDimensionalAnchorPoint => null;

        /// <summary>
        /// Exposed for <see cref="Minoza.Model.Helper.IManualCursor"/> implementation.
        /// </summary>
        /// <param name="pointRatio">The cursor position encoded as 2-dimensional value in absolute value (i.e. the usual [0.0-1.0] range).</param>
        /// <remarks>
        /// Default implementation does nothing.
        /// </remarks>
        public virtual void OnMouseMoveAt(System.Windows.Point pointRatio)
        {
            // Empty by default.
        }
    }
}
