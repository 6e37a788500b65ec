namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using System;
    using BaseUtil.Net.Collections;

    /// <summary>
    /// Read only interface of a Tcg.
    /// </summary>
    public interface IReadonlyTcg
    {
        /// <summary>
        /// Occurs when the Tcg selection has changed.
        /// </summary>
        event Action CurrentSelectionChanged;

        /// <summary>
        /// Gets read only access to sizing curve points.
        /// </summary>
        IObservableReadOnlyList<IReadonlyTcgPoint> Points
        {
            // The list is observable, so changes to the points are notified.
            get;
        }

        /// <summary>
        /// Gets or sets the current selection.
        /// </summary>
        IReadonlyTcgPoint CurrentSelection
        {
            // Setting the selection raises CurrentSelectionChanged.
            get;
            // The setter is part of the interface even though the points themselves are read-only.
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this sizing curve is the default one.
        /// </summary>
        bool IsDefault
        {
            // IsDefault reports whether the curve is still the default one.
            get;
        }
    }
}
