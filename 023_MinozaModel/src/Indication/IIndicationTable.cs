using BaseUtil.Net.Collections;

namespace Minoza.Model.Indication
{
    /// <summary>
    /// The table of the indications recorded on the data.
    /// </summary>
    public interface IIndicationTable
    {
        /// <summary>
        /// The indications in recording order.
        /// </summary>
        IObservableReadOnlyList<IIndication> Indications { get; }

        /// <summary>
        /// Records an indication on the current group.
        /// </summary>
        IIndication Add();

        /// <summary>
        /// Records an indication on the given group.
        /// </summary>
        IIndication Add(uint groupIdentifier);

        bool Remove(IndicationIdentifier identifier);

        /// <summary>
        /// Removes every indication; the numbering starts again at 1.
        /// </summary>
        void Clear();
    }
}
