/*
 * Limits a data cursor to scan or index positions and ties its movability and visibility to the
 * inspection state. It can be moved only while its source is writable and the state machine is in
 * calibration. During acquisition it is hidden for a scan cursor whose configured scan encoder is
 * time, and for an index cursor when the inspection is not raster; in every other case it is
 * visible. Changes to the configured encoders, the scan encoder's Value and the machine state all
 * recompute visibility, and those handlers are removed on rebind or disposal.
 */
using BaseUtil.Net.Value.Presentation;
namespace Minoza.Model.Layout.Overlays.Cursors
{
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Layout.Axes;

internal class PatchDataCursor : DataCursor
{
    // Values
    private IInspection _inspection;
    private readonly IStateMachine _stateMachine;
    /// <summary>
    /// The scan-axis entry of the configured encoders, or null when there is none; its
    /// PropertyChanged is subscribed while it is held.
    /// </summary>
    private IChoiceProperty<EncoderIdentifier> _currentScanConfiguredEncoder;

    public PatchDataCursor(
        IAxis horizontalAxis,
        IAxis verticalAxis,
        IInspection inspection,
        IStateMachine stateMachine,
        Orientation orientation,
        INumericProperty<double> cursorDataSource,
        IAxis sourceAxis,
        AxisType positionSourceAxisType)
        : base(horizontalAxis, verticalAxis, orientation, cursorDataSource, sourceAxis, positionSourceAxisType)
    {
        // The base constructor has already run Update by now, reaching InternalUnbindConfiguration
        // with no state machine or inspection, hence the null checks there.
        if (stateMachine == null)
        {
            throw new ArgumentNullException(nameof(stateMachine));
        }

        _stateMachine = stateMachine;
        this.Update(horizontalAxis, verticalAxis, inspection, cursorDataSource, sourceAxis, positionSourceAxisType);
    }

    internal override bool IsMovable
    {
        get
        {
            if (!base.IsMovable)
            {
                return false;
            }

            // Example: a writable source while in acquisition is not movable, so Move does
            // nothing.
            return _stateMachine.CurrentState == State.Calibration;
        }
    }

    public void Update(
        IAxis horizontalAxis,
        IAxis verticalAxis,
        IInspection inspection,
        INumericProperty<double> cursorDataSource,
        IAxis sourceAxis,
        AxisType positionSourceAxisType)
    {
        if (inspection == null)
        {
            throw new ArgumentNullException(nameof(inspection));
        }

        // Only Scan and Index are accepted; any other axis type throws before anything is rebound.
        if (!IsPatchAxis(positionSourceAxisType))
        {
            throw new ArgumentException("Axis must be a patch axis.", nameof(positionSourceAxisType));
        }

        // The base Update calls the UnbindConfiguration override while _inspection still holds the
        // previous inspection, so its handlers are removed before the field is replaced and the
        // subscriptions below are not doubled.
        this.Update(horizontalAxis, verticalAxis, cursorDataSource, sourceAxis, positionSourceAxisType);
        _inspection = inspection;

        // The encoder must be resolved before visibility, because IsEncoderTime reads it.
        this.UpdateScanConfiguredEncoder();
        this.UpdateDataCursorVisibility();

        _inspection.ConfiguredEncoders.CollectionChanged += this.OnConfiguredEncodersCollectionChanged;
        _stateMachine.StateChanged += this.OnStateMachineStateChanged;
    }

    public override void UnbindConfiguration()
    {
        this.InternalUnbindConfiguration();
        base.UnbindConfiguration();
    }

    private void InternalUnbindConfiguration()
    {
        // These checks cover the call from the base constructor, which runs before any field here
        // is assigned.
        if (_stateMachine != null)
        {
            _stateMachine.StateChanged -= this.OnStateMachineStateChanged;
        }

        if (_inspection?.ConfiguredEncoders != null)
        {
            _inspection.ConfiguredEncoders.CollectionChanged -= this.OnConfiguredEncodersCollectionChanged;
        }

        if (_currentScanConfiguredEncoder != null)
        {
            _currentScanConfiguredEncoder.PropertyChanged -= this.OnCurrentEncoderIdPropertyChanged;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.InternalUnbindConfiguration();
        }

        base.Dispose(disposing);
    }

    private static bool IsPatchAxis(AxisType positionSourceAxisType)
    {
        return (positionSourceAxisType == AxisType.Scan) ||
               (positionSourceAxisType == AxisType.Index);
    }

    private void OnConfiguredEncodersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        this.UpdateScanConfiguredEncoder();
        this.UpdateDataCursorVisibility();
    }

    private void UpdateScanConfiguredEncoder()
    {
        // Detaching from the old encoder first keeps a handler from staying on an entry that is no
        // longer configured.
        if (_currentScanConfiguredEncoder != null)
        {
            _currentScanConfiguredEncoder.PropertyChanged -= this.OnCurrentEncoderIdPropertyChanged;
        }

        _currentScanConfiguredEncoder = null;

        // On failure TryGetValue leaves the field null, so no handler is attached and
        // IsEncoderTime reports false.
        if (_inspection.ConfiguredEncoders.TryGetValue(EncoderAxis.Scan, out _currentScanConfiguredEncoder))
        {
            _currentScanConfiguredEncoder.PropertyChanged += this.OnCurrentEncoderIdPropertyChanged;
        }
    }

    private void OnCurrentEncoderIdPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only the Value property, compared case-insensitively, changes visibility; other property
        // changes are ignored.
        if (string.Compare(e.PropertyName, "Value", StringComparison.InvariantCultureIgnoreCase) != 0)
        {
            return;
        }

        this.UpdateDataCursorVisibility();
    }

    private void OnStateMachineStateChanged()
    {
        this.UpdateDataCursorVisibility();
    }

    private void UpdateDataCursorVisibility()
    {
        var visibility = this.GetVisibleState();
        this.Cursor.IsVisible.Value = visibility;
    }

    /// <summary>
    /// Outside acquisition the cursor is always visible. In acquisition, a scan cursor hides only
    /// with a time encoder, and an index cursor hides unless the inspection is raster.
    /// </summary>
    private bool GetVisibleState()
    {
        if (_stateMachine.CurrentState == State.Acquisition)
        {
            if (this.Cursor.PositionSourceAxisType == AxisType.Scan && this.IsEncoderTime())
            {
                return false;
            }
            else if (this.Cursor.PositionSourceAxisType == AxisType.Index &&
                     _inspection.Type.Value != InspectionType.Raster)
            {
                return false;
            }
        }

        return true;
    }

    private bool IsEncoderTime()
    {
        // With no scan encoder configured, the scan cursor is treated as not time-based and stays
        // visible.
        if (_currentScanConfiguredEncoder == null)
        {
            return false;
        }

        return _currentScanConfiguredEncoder.Value == EncoderIdentifier.Time;
    }
}
}
