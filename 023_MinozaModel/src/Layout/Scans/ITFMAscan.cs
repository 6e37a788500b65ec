/*
 * Extends a polyline scan for TFM A-scans with a grid, a computation zone, gates, a sizing curve
 * and a reference amplitude cursor.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Data;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Scans
{
    public interface ITFMAscan : IPolylineScan
    {
        IGrid Grid { get; }
        IComputationZone ComputationZone { get; }

        IReadOnlyList<ITfmAscanGate> Gates { get; }

        /// <summary>
        /// Unlike the ISizingCurve of IAscan, the sizing curve here is an IUpdatablePolyline.
        /// </summary>
        IUpdatablePolyline SizingCurve { get; }
        IPolylineCursor ReferenceAmplitude { get; }
    }
}
