/*
 * Layout gate that wraps another layout gate: ID, threshold, enabled, editing and synchronization
 * flags pass straight through to the source, while start and width (absolute and as axis ratios)
 * are copied from the source at construction and afterwards overwritten by the two update methods.
 * UpdateData converts a business gate window against a business axis, turning seconds into
 * microseconds unless the correction level is sound path. UpdateGateStartInAscanSynchronization
 * recomputes only the two ratios from synchronization data in seconds. Whichever update runs last
 * decides the ratios.
 */
namespace Minoza.Model.Layout.Overlays;

using System;
using System.Linq;
using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Data;
using Minoza.Model.Layout.Data;
using Minoza.Model.UltrasoundTechnology;
using IGate = Minoza.Model.Layout.Data.IGate;

internal sealed class Gate : IGate
{
    private readonly IGate _sourceGate;

    /// <summary>
    /// Seconds to microseconds, e.g. 0.00002 s becomes 20.
    /// </summary>
    private readonly UnitConverter<float> _businessToModelPositionConverter =
        new(UnitType.Second, UnitType.Microsecond);

    public Gate(IGate sourceGate, AScanSynchronizationType aScanSynchronizationType)
    {
        if (sourceGate is null)
        {
            throw new ArgumentNullException(nameof(sourceGate));
        }

        this._sourceGate = sourceGate;
        this.AscanSynchronizationType = aScanSynchronizationType;

        // Copied once so the gate has usable values before any update; these four do not follow
        // the source afterwards.
        this.AbsoluteStart = sourceGate.AbsoluteStart;
        this.RatioOfUltrasoundAxisStart = sourceGate.RatioOfUltrasoundAxisStart;
        this.AbsoluteWidth = sourceGate.AbsoluteWidth;
        this.RatioOfUltrasoundAxisWidth = sourceGate.RatioOfUltrasoundAxisWidth;
    }

    public int Id => this._sourceGate.Id;

    public double AbsoluteThreshold => this._sourceGate.AbsoluteThreshold;

    public double RatioOfAmplitudeAxisThreshold => this._sourceGate.RatioOfAmplitudeAxisThreshold;

    public double AbsoluteStart { get; private set; }

    public double RatioOfUltrasoundAxisStart { get; private set; }

    public double AbsoluteWidth { get; private set; }

    public double RatioOfUltrasoundAxisWidth { get; private set; }

    public bool IsEnabled => this._sourceGate.IsEnabled;

    public bool IsEditing => this._sourceGate.IsEditing;

    public bool IsSynchronized => this._sourceGate.IsSynchronized;

    public AScanSynchronizationType AscanSynchronizationType { get; }
    public bool IsUpdatedFromDataCycle => this._sourceGate.IsUpdatedFromDataCycle;

    public void UpdateData(
        IGateWindow gateWindow,
        IReadOnlyAxis ultrasoundAxis,
        UltrasoundPositionCorrectionLevel positionCorrectionLevel,
        IGateSynchronization gateSynchronization,
        bool sourceSynchronizationOnICrossing)
    {
        this.AbsoluteStart =
            ConvertBusinessPositionToModelPosition(gateWindow.GateStart, positionCorrectionLevel);

        var businessStart = gateWindow.GateStart;
        if (sourceSynchronizationOnICrossing)
        {
            // Shifts the start by the I-crossing position, e.g. gate start 30 and crossing 10 give
            // 20 before the ratio is taken.
            businessStart -= gateSynchronization.AbsoluteICrossingPosition;
        }

        this.RatioOfUltrasoundAxisStart = ConvertBusinessPositionToRatio(businessStart, ultrasoundAxis);

        // The range goes through the same position conversion, since a span scales the same way as
        // a position.
        this.AbsoluteWidth =
            ConvertBusinessPositionToModelPosition(gateWindow.GateRange, positionCorrectionLevel);

        this.RatioOfUltrasoundAxisWidth = ConvertBusinessRangeToRatio(gateWindow.GateRange, ultrasoundAxis);
    }

    public void UpdateGateStartInAscanSynchronization(IGateSynchronization gateSynchronization)
    {
        float gateStart;
        float gateWidth;
        // Gate 0 takes the I-gate start and range from the synchronization; any other gate looks
        // up its window by ID.
        if (this._sourceGate.Id == 0)
        {
            gateStart = gateSynchronization.AbsoluteIStartPositionInSeconds;
            gateWidth = gateSynchronization.AbsoluteIRangeInSeconds;
        }
        else
        {
            var gateWindow = gateSynchronization.GateWindows
                .FirstOrDefault(g => g.GateId == this._sourceGate.Id);

            if (gateWindow is null)
            {
                // With no matching window both ratios keep their previous values.
                return;
            }

            gateStart = gateWindow.AbsoluteGateStart;
            gateWidth = gateWindow.AbsoluteGateRange;
        }

        // Example: gate start 0.00003 s, A-scan start 0.00001 s and A-scan range 0.00008 s give
        // 0.25.
        this.RatioOfUltrasoundAxisStart = (gateStart - gateSynchronization.AbsoluteAscanStartInSeconds)
                                          / gateSynchronization.AbsoluteAscanRangeInSeconds;

        this.RatioOfUltrasoundAxisWidth = gateWidth / gateSynchronization.AbsoluteAscanRangeInSeconds;
    }

    /// <summary>
    /// At sound-path level the business value passes through unchanged; any other level converts
    /// seconds to microseconds.
    /// </summary>
    private double ConvertBusinessPositionToModelPosition(
        float businessPosition,
        UltrasoundPositionCorrectionLevel positionCorrectionLevel)
        => positionCorrectionLevel == UltrasoundPositionCorrectionLevel.SoundPath
            ? businessPosition
            : this._businessToModelPositionConverter.Convert(businessPosition);

    /// <summary>
    /// The subtraction and division run in float and the result is widened to double on return.
    /// </summary>
    private static double ConvertBusinessPositionToRatio(float businessPosition, IReadOnlyAxis businessAxis)
        => (businessPosition - businessAxis.Start) / businessAxis.Range;

    private static double ConvertBusinessRangeToRatio(float businessRange, IReadOnlyAxis businessAxis)
        => businessRange / businessAxis.Range;
}
