namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Special gate collection interface for editing.
    /// </summary>
    /// <typeparam name="TKey">The key type used to access gate in collection.</typeparam>
    public interface ICScanGateCollection<TKey> : IObservableReadOnlyGateCollection<TKey>
    {
        /// <summary>
        /// This selector object can be used to set the gate that is currently selected for editing.
        /// </summary>
        IChoiceProperty<IGate> Selector
        {
            // Choosing through this selector and calling SetSelection with a key both change which
            // gate is shown for editing.
            get;
        }

        /// <summary>
        /// Sets the gate to be edited.
        /// The layout will subsequently display gate to edit and can be used in the gate editor.
        /// </summary>
        /// <param name="key">The key/id of the gate to pass to the editor.</param>
        void SetSelection(TKey key);
    }
}
