using System.Collections.Generic;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// A display layout: a tree of views (scans) shown together.
    /// </summary>
    public interface ILayout
    {
        bool IsActivated { get; }

        bool IsVisible { get; }

        ILayoutTree Tree { get; }

        /// <summary>
        /// The scans of the layout that are of type T.
        /// </summary>
        IReadOnlyList<T> GetScansOfType<T>();

        /// <summary>
        /// Binds the scans to the data pipeline (after clearing its configuration when asked) and
        /// shows the layout when asked; an active layout is left as it is.
        /// </summary>
        void Activate(bool clearConfiguration = true, bool show = true, bool updateMergedScanAxis = true, SceneType sceneType = SceneType.None);

        void Show();

        /// <summary>
        /// Unbinds the scans from the data pipeline.
        /// </summary>
        void Deactivate();
    }
}
