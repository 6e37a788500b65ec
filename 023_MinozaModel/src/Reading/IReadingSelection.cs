/*
 * A reading is a numeric property that also has a type, a background colour, a caption and a
 * status. The selection exposes the current reading list index and raises
 * CurrentReadingSelectionChanged.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Reading
{
    public interface IReading: ISkinnyNumericProperty<double>
    {
        ReadingType Type { get; }
        IValueProperty<Color> BackgroundColor { get; }
        IValueProperty<string> Caption { get; }
        IValueProperty<ReadingStatus> Status { get; }
    }

    public interface IReadingSelection
    {
        event PropertyChangedEventHandler CurrentReadingSelectionChanged;

        INumericProperty<int> CurrentReadingListIndex { get; }
    }
}
