/*
 * Exposes horizontal start and end ratios with a RatiosChanged event, per-cell scan offsets as
 * integers, the current context as an observable value, and RemoveHandlers.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Scans
{
    public interface IScanDisplayOffset
    {
        event Action RatiosChanged;
        float HorizontalStartRatio { get; }
        float HorizontalEndRatio { get; }
        IReadOnlyList<int> CellScanOffsets { get; }
        IValueProperty<IContext> CurrentContext { get; }

        void RemoveHandlers();
    }
}
