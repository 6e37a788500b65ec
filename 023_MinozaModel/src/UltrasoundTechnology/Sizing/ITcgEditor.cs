namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using System;
    using BaseUtil.Net.Collections;

    /// <summary>
    /// Read only interface of a Tcg.
    /// </summary>
    public interface ITcgEditor
    {
        /// <summary>
        /// Occurs when the Tcg selection has changed.
        /// </summary>
        event Action CurrentSelectionChanged;

        /// <summary>
        /// Gets read only access to sizing curve points.
        /// </summary>
        IObservableReadOnlyList<ISizingPointEditor> Points
        {
            // The points are editable, though the list itself is read-only.
            get;
        }

        /// <summary>
        /// Gets or sets the current selection.
        /// </summary>
        ISizingPointEditor CurrentSelection
        {
            // Setting the selection raises CurrentSelectionChanged.
            get;
            // The selection can be set directly.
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
