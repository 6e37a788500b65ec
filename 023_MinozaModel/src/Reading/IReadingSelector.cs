/*
 * Chooses which reading types are offered. Callers set a list of reading type lists with a
 * selected index, switch the active list by index, and adjust the readings to a TfmMode.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Reading
{
    public interface IReadingSelector
    {
        IChoiceProperty<IObservableReadOnlyList<IChoiceProperty<ReadingType>>> ReadingSelection { get; }

        void SetReadingSelection(IReadOnlyList<IReadOnlyList<ReadingType>> readings, int selectedIndex);

        void SetReadingListsIndex(int readingListsIndex);

        void AdjustReadingsForTfmMode(TfmMode tfmMode);
    }
}
