/*
 * Mechanical placement settings of a probe: a skew choice among the available ProbeSkewAngle
 * values, a numeric skew angle, scan and index offsets, and an axis orientation flag. It raises
 * change events for the skew and the scan offset, and can reset the available skew angles with or
 * without 0 and 180.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe
{
    public interface IMechanicalSettings
    {
        IEnumerable<ProbeSkewAngle> AvailableProbeSkew { get; }
        ProbeSkewAngle ProbeSkewSelection { get; set; }
        bool IsProbeSkewSelectionReadOnly { get; }

        event Action SkewAngleChanged;

        INumericProperty<double> SkewAngle { get; }
        INumericProperty<double> ScanOffset { get; }
        INumericProperty<double> IndexOffset { get; }

        event PropertyChangedEventHandler ScanOffsetChanged;

        IValueProperty<bool> IsProbeIndexAxisOriented { get; }

        void ResetAvailableSkewAngles(bool includeAngles0And180);
    }
}
