using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Context selector.
    /// </summary>
    public interface IContextSelector
    {
        #region Properties

        /// <summary>
        /// Gets whether the angle selection is possible.
        /// </summary>
        bool IsAngleSelectionAvailable { get; }

        /// <summary>
        /// Gets the range of values to choose the context from, in m/s or µs.
        /// </summary>
        IChoiceProperty<IContext> Contexts { get; }

        /// <summary>
        /// Gets the ID of the context that is currently selected.
        /// </summary>
        INumericProperty<int> SelectedContextID { get; }

        /// <summary>
        /// Gets the current context velocity/propagation angle.
        /// </summary>
        INumericProperty<double> CurrentContextVPA { get; }

        /// <summary>
        /// Gets the current context angle.
        /// </summary>
        INumericProperty<double> CurrentContextAngle { get; }

        /// <summary>
        /// Gets the current firing context.
        /// </summary>
        IReadOnlyValueProperty<IContext> CurrentFiringContext { get; }
        #endregion
    }
}
