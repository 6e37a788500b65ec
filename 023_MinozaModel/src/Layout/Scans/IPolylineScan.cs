/*
 * Extends a scan with reference amplitude and position indicators, each group with a visibility
 * flag, a signal appearance choice and a display offset.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Scans
{
    public interface IPolylineScan : IScan
    {
        /// <summary>
        /// A plain read-only list, while PositionIndicators is an observable list.
        /// </summary>
        IReadOnlyList<ILineIndicator> ReferenceAmplitudeIndicators { get; }
        IObservableReadOnlyList<ILineIndicator> PositionIndicators { get; }

        IValueProperty<bool> AreReferenceAmplitudeIndicatorsVisible { get; }
        IValueProperty<bool> ArePositionIndicatorsVisible { get; }
        IChoiceProperty<SignalAppearanceType> SignalAppearance { get; }
        IScanDisplayOffset ScanDisplayOffset { get; }
    }
}
