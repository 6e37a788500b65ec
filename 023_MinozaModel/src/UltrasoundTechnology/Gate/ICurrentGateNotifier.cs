namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using System;

    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface for accessing current gate on CScan.
    /// </summary>
    public interface ICurrentGateNotifier
    {
        /// <summary>
        /// Event raised when any properties of the gate selection has been changed.
        /// </summary>
        [Obsolete]
        event Action GateSelectionChanged;

        /// <summary>
        /// Gets a value indicating whether an editable current gate exists for the current selection.
        /// </summary>
        bool IsValid
        {
            // Check this before using GateSelector, because a current selection may have no
            // editable gate.
            get;
        }

        /// <summary>
        /// Editable gate selector for the current selection.
        /// </summary>
        IChoiceProperty<IGate> GateSelector
        {
            // This selector chooses among the gates of the current selection, not among every
            // gate.
            get;
        }

        /// <summary>
        /// Gets all gates per group contained in current selection. This collection is a collection of collection.
        /// Keys from parent collection are group IDs, each child collection is the gates of the corresponding collection.
        /// </summary>
        IObservableReadOnlyGateCollection<GateID> AvailableGates
        {
            // This has the same two-level shape as ICScanGateAccessor.ByGroupGates, but holds only
            // the gates in the current selection.
            get;
        }
    }
}
