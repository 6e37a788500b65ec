namespace Minoza.Model.Tool.Property.MultiChoiceBox
{
    /// <summary>
    /// Describes the type of the multi choice options.
    /// </summary>
    public enum MultiChoiceOptionType
    {
        /// <summary>
        /// None and All stand for the select-none and select-all entries; SingleItem wraps one
        /// item; Multiple means a partial selection.
        /// </summary>
        None,
        All,
        SingleItem,
        Multiple
    }

    /// <summary>
    /// One entry in a multi-choice list; Item is the wrapped value for SingleItem entries.
    /// </summary>
    public interface IMultiChoiceOption<out T>
    {
        MultiChoiceOptionType ChoiceType { get; }

        /// <summary>
        /// Settable so that a view can toggle the selection straight from the option.
        /// </summary>
        bool IsSelected { get; set; }

        T Item { get; }
    }
}
