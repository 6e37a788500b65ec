/*
 * Exposes the reading selection as a choice among reading lists, and the current readings as
 * nested observable lists.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Reading
{
    internal interface IActiveReadingsAccessor
    {
        IChoiceProperty<IObservableReadOnlyList<IReading>> Selection { get; }

        IObservableReadOnlyList<IObservableReadOnlyList<IInternalReading>> CurrentReadings { get; }
    }
}
