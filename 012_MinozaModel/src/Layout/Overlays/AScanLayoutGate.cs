/*
 * Adapts a technology gate to the layout gate interface by reading its start, width and threshold
 * live and giving each both as an absolute value and as a fraction of an ultrasound axis or an
 * amplitude axis. Start and width pass through a time-to-time converter whose source and target
 * angle corrections come from the gate's configuration and the display's correction type. Every
 * conversion first copies the current context's refracted angle into that converter, so results
 * follow beam changes without rebuilding the object. Nothing is cached: each property reflects the
 * gate, axes and context at the moment it is read.
 */
namespace Minoza.Model.Layout.Overlays;

using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using UltrasoundFoundation;
using UltrasoundFoundation.Unit;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;
using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
using GateConfigurationType = Minoza.Model.UltrasoundTechnology.Gate.GateConfigurationType;
using IAxis = Minoza.Model.Layout.Axes.IAxis;

internal sealed class AScanLayoutGate : Data.IGate
{
    private readonly IGate _gate;
    private readonly IAxis _ultrasoundAxis;
    private readonly IAxis _amplitudeAxis;
    /// <summary>
    /// Built once in the constructor; later only its Angle is rewritten, by UpdateAngle, so every
    /// start and width read shares and mutates this one instance.
    /// </summary>
    private readonly UltrasoundUnitConverter<double> _gateToAxisPathConverter;
    private readonly IReadOnlyValueProperty<IContext> _currentContext;
    private readonly AScanSynchronizationType _ascanSynchronizationType;

    [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
    public AScanLayoutGate(
        IGate gate,
        IAxis ultrasoundAxis,
        IAxis amplitudeAxis,
        IReadOnlyValueProperty<IContext> currentContext,
        UltrasoundCorrectionType ultrasoundCorrectionType,
        AScanSynchronizationType ascanSynchronizationType)
    {
        // The gate and context are checked before the converter is built because building it reads
        // gate.ConfigurationType and currentContext.Value; the axes are checked only after the
        // converter exists.
        this._gate = gate ?? throw new ArgumentNullException(nameof(gate));
        this._currentContext = currentContext ?? throw new ArgumentNullException(nameof(currentContext));
        // A half-path gate is treated as deviated. The target is deviated only for surface-wave
        // correction, otherwise angle-corrected. Both sides are times, so the velocity (a fixed
        // 1 m/s) does not change the result.
        this._gateToAxisPathConverter = new UltrasoundUnitConverter<double>(
            sourceUnit: UnitType.Second,
            sourcePathCorrection: PathCorrectionType.Half,
            sourceAngleCorrection: gate.ConfigurationType.Value == GateConfigurationType.SoundPath
                ? AngleCorrectionType.None
                : AngleCorrectionType.TrueDepth,
            targetUnit: UnitType.Second,
            targetPathCorrection: PathCorrectionType.Half,
            targetAngleCorrection: ultrasoundCorrectionType == UltrasoundCorrectionType.HalfPath
                ? AngleCorrectionType.None
                : AngleCorrectionType.TrueDepth,
            velocity: 1,
            velocityUnit: UnitType.MeterPerSecond,
            angle: currentContext.Value!.BeamPositioning.RefractedAngle,
            angleUnit: UnitType.Degree);

        this._ultrasoundAxis = ultrasoundAxis ?? throw new ArgumentNullException(nameof(ultrasoundAxis));
        this._amplitudeAxis = amplitudeAxis ?? throw new ArgumentNullException(nameof(amplitudeAxis));
        this._ascanSynchronizationType = ascanSynchronizationType;
    }

    public int Id => (int)this._gate.ID;

    /// <summary>
    /// Uses the converter directly rather than GetConvertedGateStart, so the gate-0 I-crossing case
    /// changes only the start ratio, not this absolute start.
    /// </summary>
    public double AbsoluteStart => this.GetConverter().Convert(this._gate.Start.Value);

    public double AbsoluteWidth => this.GetConverter().Convert(this._gate.Width.Value);
    public double AbsoluteThreshold => this._gate.Threshold.Value;

    /// <summary>
    /// Fraction of the axis where the gate begins, e.g. converted start 20, axis start 10, range 40
    /// gives (20 - 10) / 40 = 0.25; a zero range yields an infinite or NaN double rather than an
    /// exception.
    /// </summary>
    public double RatioOfUltrasoundAxisStart =>
        (this.GetConvertedGateStart() - this._ultrasoundAxis.Start.Value)
        / this._ultrasoundAxis.Range.Value;

    /// <summary>
    /// Width is a span, so the axis start is not subtracted: converted width 8 on a range of 40
    /// gives 0.2.
    /// </summary>
    public double RatioOfUltrasoundAxisWidth =>
        this.GetConverter().Convert(this._gate.Width.Value) / this._ultrasoundAxis.Range.Value;

    /// <summary>
    /// The threshold is used without unit conversion, e.g. threshold 50 on an amplitude axis
    /// starting at 0 with range 100 gives 0.5.
    /// </summary>
    public double RatioOfAmplitudeAxisThreshold =>
        (this._gate.Threshold.Value - this._amplitudeAxis.Start.Value)
        / this._amplitudeAxis.Range.Value;

    public bool IsEnabled => this._gate.IsEnabled.Value;

    public bool IsEditing => this._gate.IsEditing.Value;

    /// <summary>
    /// Every synchronization type except Pulse counts as synchronized.
    /// </summary>
    public bool IsSynchronized => this._gate.SynchronizationType.Value is not GateSynchronizationType.Pulse;

    public AScanSynchronizationType AscanSynchronizationType => this._ascanSynchronizationType;

    public bool IsUpdatedFromDataCycle => this.IsSynchronized
                                          || (this._gate.ID == 0 && this._ascanSynchronizationType ==
                                              AScanSynchronizationType.GateICrossing);

    [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
    private double GetConvertedGateStart()
    {
        //In UltrasoundConfigurator's business layer (used to match just-out-of-reach ranges):
        //It is as if we are looking at the full width of the gate when looking at the surface wave
        //So the absolute start is -(gate range / 2)
        if (this._gate.ID == 0 && this._ascanSynchronizationType == AScanSynchronizationType.GateICrossing)
        {
            // Takes the raw gate width without angle conversion; a width of 4 places the start at
            // -2.
            return this._gate.Width.Value * -0.5;
        }
        return this.GetConverter().Convert(this._gate.Start.Value);
    }

    /// <summary>
    /// Refreshes the angle on every call, so a caller always converts with the refracted angle
    /// current at that moment.
    /// </summary>
    private UltrasoundUnitConverter<double> GetConverter()
    {
        this.UpdateAngle();
        return this._gateToAxisPathConverter;
    }

    private void UpdateAngle()
    {
        this._gateToAxisPathConverter.Angle = this._currentContext.Value!.BeamPositioning.RefractedAngle;
    }
}
