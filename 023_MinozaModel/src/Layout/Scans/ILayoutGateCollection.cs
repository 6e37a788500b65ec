using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Data;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// The gates a view draws, by key, and the one selected.
    /// </summary>
    public interface ILayoutGateCollection<TKey>
    {
        IChoiceProperty<TKey> Selected { get; }

        IObservableDictionary<TKey, IValueProperty<IGate>> Gates { get; }
    }
}
