/*
 * Wraps an IPatchAxis in observable values whose getters and setters read and write the axis
 * directly. Read-only state is computed from State at construction and again on each
 * OnStateChanged call. Writing the start or the resolution re-notifies the end value, and a start
 * write also re-notifies the end's minimum, which equals the start. While the index start is
 * referenced to zero, the start's step is the clicker resolution and the current start is
 * re-rounded to it; otherwise the step is 0.1.
 */
namespace Minoza.BusinessCore.DataArea
{
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;
    using Minoza.Model;

    /// <summary>
    /// Exposes start, end and resolution of one patch axis as bounded values in millimetres,
    /// writable only in setup and acquisition.
    /// </summary>
    internal sealed class PatchAxisEditor : System.IDisposable
    {
        private readonly BoundedValue<double> _start;
        private readonly BoundedValue<double> _end;
        private readonly BoundedValue<double> _resolution;
        private readonly IPatchAxis _patchAxis;

        /// <summary>
        /// Backed by the axis flag, so its value is read from _patchAxis on each access.
        /// </summary>
        private readonly ObservableValue<bool> _isIndexStartReferencedToZero;

        /// <summary>
        /// Zero until SetClickerResolution is called; used as the start step only while referenced
        /// to zero.
        /// </summary>
        private double _clickerResolution;

        public IBoundedValue<double> Start => _start;

        public IBoundedValue<double> End => _end;

        public IBoundedValue<double> Resolution => _resolution;

        public IObservableValue<bool> IsIndexStartReferencedToZero => _isIndexStartReferencedToZero;

        public PatchAxisEditor(IPatchAxis patchAxis, State state)
        {
            _patchAxis = patchAxis;
            // Built before _start because the start's delegated resolution reads this flag's
            // value.
            _isIndexStartReferencedToZero = InitializeIsIndexStartReferencedToZero(state);
            _start = InitializeStart(state);
            _end = InitializeEnd(state);
            _resolution = InitializeResolution(state);
        }

        public void Dispose()
        {
            _start.Dispose();
            _end.Dispose();
            _resolution.Dispose();
        }

        public void OnStateChanged(State state)
        {
            // All four values follow the same rule, so they become editable or locked together.
            _isIndexStartReferencedToZero.IsReadOnly = IsParameterReadonly(state);
            _start.IsReadOnly = IsParameterReadonly(state);
            _end.IsReadOnly = IsParameterReadonly(state);
            _resolution.IsReadOnly = IsParameterReadonly(state);
        }

        public void RaiseChanged()
        {
            // Re-notifies start and end after the axis changed by some other route; resolution is
            // not re-notified.
            _start.NotifyValuePropertyChanged();
            _end.NotifyValuePropertyChanged();
        }

        public void SetClickerResolution(double clickerResolution)
        {
            // Stored before adjusting, so any rounding uses the new step.
            _clickerResolution = clickerResolution;
            AdjustIndexStartValueAndResolution();
        }

        private BoundedValue<double> InitializeStart(State state)
        {
            return new BoundedValueBuilder<double>(nameof(InitializeStart))
                .SetValue(this.GetStart, this.SetStart)
                .SetFullBoundary(this.GetStartMinimum(), this.GetStartMaximum())
                .SetDelegatedResolution(GetIndexStartResolution)
                .SetReadOnly(IsParameterReadonly(state))
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
        }

        private ObservableValue<bool> InitializeIsIndexStartReferencedToZero(State state)
        {
            return new ObservableValueBuilder<bool>(nameof(InitializeIsIndexStartReferencedToZero))
                .SetReadOnly(IsParameterReadonly(state))
                .SetValue(
                    () => _patchAxis.IsIndexStartReferencedToZero,
                    SetIsIndexStartReferencedToZero)
                .BuildResult(nameof(IsIndexStartReferencedToZero));
        }

        private void SetIsIndexStartReferencedToZero(bool value)
        {
            _patchAxis.SetIsIndexStartReferencedToZero(value);
            AdjustIndexStartValueAndResolution();
        }

        private void AdjustIndexStartValueAndResolution()
        {
            // Does nothing while not referenced to zero, so the start keeps its existing value.
            if (!_isIndexStartReferencedToZero.Value)
            {
                return;
            }

            double roundedStart = _start.Value.RoundToResolutionLikeMXU42(_start.Resolution);
            // Going through SetStart also refreshes the end's value and minimum. The start's value
            // and resolution are then notified because its step may have changed.
            SetStart(roundedStart);

            _start.NotifyValuePropertyChanged();
            _start.NotifyResolutionPropertyChanged();
        }

        private double GetIndexStartResolution()
        {
            if (!_isIndexStartReferencedToZero.Value)
            {
                // The step without zero reference matches the end's fixed 0.1.
                return 0.1;
            }

            return _clickerResolution;
        }

        private BoundedValue<double> InitializeEnd(State state)
        {
            return new BoundedValueBuilder<double>(nameof(InitializeEnd))
                .SetValue(this.GetEnd, this.SetEnd)
                .SetDelegatedBoundary(this.GetEndMinimum, GetEndMaximum)
                .SetFixedResolution(0.1)
                .SetReadOnly(IsParameterReadonly(state))
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
        }

        private BoundedValue<double> InitializeResolution(State state)
        {
            return new BoundedValueBuilder<double>(nameof(InitializeResolution))
                .SetValue(this.GetResolution, this.SetResolution)
                .SetDelegatedBoundary(this.GetResolutionMinimum, this.GetResolutionMaximum)
                .SetFixedResolution(0.01)
                .SetReadOnly(IsParameterReadonly(state))
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();
        }

        private double GetStart()
        {
            return _patchAxis.Start;
        }

        private void SetStart(double start)
        {
            _patchAxis.SetStart(start);

            // The end's minimum is the start (GetEndMinimum), so both its value and minimum are
            // refreshed.
            _end.NotifyValuePropertyChanged();
            _end.NotifyMinimumPropertyChanged();
        }

        private double GetEnd()
        {
            return _patchAxis.End;
        }

        private void SetEnd(double end)
        {
            _patchAxis.SetEnd(end);
        }

        private double GetResolution()
        {
            // When the axis is LinearAtZero the cell resolution is shown, but writes still go
            // through SetResolution.
            if (_patchAxis.LinearAtZero)
            {
                return _patchAxis.CellResolution;
            }
            else
            {
                return _patchAxis.Resolution;
            }
        }

        private void SetResolution(double resolution)
        {
            _patchAxis.SetResolution(resolution);
            // Only the end's value is refreshed, because its bounds (start and int.MaxValue) do
            // not depend on resolution.
            _end.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The resolution is used as is, without truncation, so a resolution below 1 still gives
        /// a finite boundary.
        /// </summary>
        private double GetStartMinimum()
        {
            double resolution = _patchAxis.Resolution;
            return -resolution * (GetEndMaximum() / resolution);
        }

        private double GetStartMaximum()
        {
            double resolution = _patchAxis.Resolution;
            // Example: resolution 0.5 gives about 0.5 × (2147483647 / 0.5) = 2147483647, so the
            // start range is about plus or minus int.MaxValue.
            return resolution * (GetEndMaximum() / resolution);
        }

        private double GetEndMinimum()
        {
            return _patchAxis.Start;
        }

        private static double GetEndMaximum()
        {
            // Returned as a double, so it also bounds the start through GetStartMinimum and
            // GetStartMaximum.
            return int.MaxValue;
        }

        private double GetResolutionMinimum()
        {
            return _patchAxis.MinimumResolution;
        }

        private double GetResolutionMaximum()
        {
            return _patchAxis.MaximumResolution;
        }

        private static bool IsParameterReadonly(State state)
        {
            // Setup and Acquisition give false (writable); every other state gives true.
            return state is not State.Setup and not State.Acquisition;
        }
    }
}
