/*
 * Describes a sizing curve as lists of X and Y axis ratios with visibility, point display and a
 * selected point index, a sizing type, compliance data and a reference amplitude line; Changed is
 * an EventHandler, unlike the Action events elsewhere.
 */
using Minoza.Model.UltrasoundTechnology.Sizing;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Scans
{
    public interface ISizingCurve
    {
        event EventHandler Changed;

        Boolean IsVisible { get; }
        Boolean NeedToExtendCurve { get; }
        IReadOnlyList<double> RatioOfXAxisValues { get; }
        IReadOnlyList<double> RatioOfYAxisValues { get; }
        int SelectedPointIndex { get; }
        ICompliance Compliance { get; }
        Boolean DisplayPoints { get; }
        SizingType SizingType { get; }
        Boolean ShowReferenceAmplitudeLine { get; }
        /// <summary>
        /// Compliance curves are read by offset index, each with its own X and Y ratio lists and
        /// reference amplitude ratio.
        /// </summary>
        IReadOnlyList<double> GetRatioOfXAxisComplianceValues (int complianceOffsetIndex);

        IReadOnlyList<double> GetRatioOfYAxisComplianceValues(int complianceOffsetIndex);
        double GetRatioOfYAxisReferenceAmplitude();
        double GetRatioOfYAxisReferenceAmplitudeForCompliance(int complianceOffsetIndex);
    }
}
