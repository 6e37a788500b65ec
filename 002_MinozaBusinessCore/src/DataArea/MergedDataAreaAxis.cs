/*
 * Presents one discrete scan axis in millimetres that spans every context group's scan range. With
 * no groups it mirrors the owning data area's own start and end. Otherwise the start is the
 * smallest group ScanStart and the end is the largest group ScanEnd, while resolution always comes
 * from the owning data area. Start and end changes, from the data area or from any group hooked
 * through AttachGroup, lead to UpdateAxisLimits, which raises Changed only when the bounds really
 * moved. Value conversions pass through to the inner DiscreteAxis.
 */
namespace Minoza.BusinessCore.DataArea
{
    using System;
    using BaseUtil.Net.Data;
    using BaseUtil.Net.Extensions;
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;

    public class MergedDataAreaAxis : IDisposable, IReadOnlyDiscreteAxis
    {
        /// <summary>
        /// Supplies the resolution always, and the bounds while the group list is empty; set to
        /// null by Dispose.
        /// </summary>
        private IDataArea _dataArea;

        /// <summary>
        /// Enumerated on every recompute; only groups hooked through AttachGroup trigger one.
        /// </summary>
        private IContextGroupList _contextGroups;

        private readonly DiscreteAxis _discreteAxis;

        public bool IsEmpty => _discreteAxis.IsEmpty;

        public UnitType Unit => _discreteAxis.Unit;

        public double Start => _discreteAxis.Start;

        public double End => _discreteAxis.End;

        public double Range => _discreteAxis.Range;

        public double Resolution => _discreteAxis.Resolution;

        public int Count => _discreteAxis.Count;

        public event Action<object> Changed;

        public MergedDataAreaAxis(IDataArea dataArea, IContextGroupList contextGroups)
        {
            dataArea.ThrowIfNull(nameof(dataArea));
            contextGroups.ThrowIfNull(nameof(contextGroups));

            _dataArea = dataArea;
            _contextGroups = contextGroups;

            _discreteAxis = new DiscreteAxis(UnitType.Millimeter);
            _dataArea.ScanStart.ValueChanged += this.OnScanStartChanged;
            _dataArea.ScanEnd.ValueChanged += this.OnScanEndChanged;
            _dataArea.ScanResolution.ValueChanged += this.OnScanResolutionChanged;

            // Bounds are set directly without raising Changed, since nothing can subscribe before
            // the constructor returns. Example: groups spanning [10, 50] and [-5, 30] give start
            // -5 and range 55.
            _discreteAxis.Start = this.CalculateStart();
            _discreteAxis.Range = this.CalculateEnd() - _discreteAxis.Start;
            _discreteAxis.Resolution = _dataArea.ScanResolution.Value;
        }

        public void AttachGroup(IContextGroup contextGroup)
        {
            contextGroup.DataArea.ScanStart.ValueChanged += this.OnScanStartChanged;
            contextGroup.DataArea.ScanEnd.ValueChanged += this.OnScanEndChanged;

            // Bounds come from _contextGroups, so this group counts only if it is already in that
            // list.
            this.UpdateAxisLimits();
        }

        public void DetachGroup(IContextGroup contextGroup)
        {
            contextGroup.DataArea.ScanStart.ValueChanged -= this.OnScanStartChanged;
            contextGroup.DataArea.ScanEnd.ValueChanged -= this.OnScanEndChanged;

            // The group stops counting only once it has left _contextGroups.
            this.UpdateAxisLimits();
        }

        /// <summary>
        /// Approximate comparison keeps floating-point noise from raising Changed. If either start
        /// or range moved, both are applied in one ResizeRange call.
        /// </summary>
        private void UpdateAxisLimits()
        {
            bool hasChanged = false;

            double newStart = this.CalculateStart();
            if (!Comparison.AreApproximatelyEqual(_discreteAxis.Start, newStart))
            {
                hasChanged = true;
            }

            double newRange = this.CalculateEnd() - newStart;
            if (!Comparison.AreApproximatelyEqual(_discreteAxis.Range, newRange))
            {
                hasChanged = true;
            }

            if (!hasChanged)
            {
                return;
            }

            _discreteAxis.ResizeRange(newStart, newRange);
            this.Changed?.Invoke(this);
        }

        private double CalculateEnd()
        {
            if (_contextGroups.Count == 0)
            {
                return _dataArea.ScanEnd.Value;
            }

            // Starting at double.MinValue lets the first group's end replace it.
            double result = double.MinValue;

            foreach (var group in _contextGroups)
            {
                double scanEnd = group.DataArea.ScanEnd.Value;
                if (scanEnd > result)
                {
                    result = scanEnd;
                }
            }

            return result;
        }

        private double CalculateStart()
        {
            if (_contextGroups.Count == 0)
            {
                return _dataArea.ScanStart.Value;
            }

            // Starting at double.MaxValue lets the first group's start replace it.
            double result = double.MaxValue;

            foreach (var group in _contextGroups)
            {
                double scanEnd = group.DataArea.ScanStart.Value;
                if (scanEnd < result)
                {
                    result = scanEnd;
                }
            }

            return result;
        }

        private void OnScanResolutionChanged(object sender, EventArgs e)
        {
            // Unlike bound updates, a resolution change raises Changed without comparing values.
            _discreteAxis.Resolution = _dataArea.ScanResolution.Value;
            this.Changed?.Invoke(this);
        }

        private void OnScanEndChanged(object sender, EventArgs e)
        {
            this.UpdateAxisLimits();
        }

        private void OnScanStartChanged(object sender, EventArgs e)
        {
            this.UpdateAxisLimits();
        }

        public void Dispose()
        {
            _dataArea.ScanStart.ValueChanged -= this.OnScanStartChanged;
            _dataArea.ScanEnd.ValueChanged -= this.OnScanEndChanged;
            _dataArea.ScanResolution.ValueChanged -= this.OnScanResolutionChanged;

            _dataArea = null;
            _contextGroups = null;
        }

        public int ToInt(double value)
        {
            return _discreteAxis.ToInt(value);
        }

        public double ToDouble(int value)
        {
            return _discreteAxis.ToDouble(value);
        }

        public bool IsValueMatchResolution(double value)
        {
            return _discreteAxis.IsValueMatchResolution(value);
        }

        public IReadOnlyAxis CloneAxis()
        {
            throw new NotSupportedException();
        }

        public IReadOnlyDiscreteAxis CloneDiscreteAxis()
        {
            throw new NotSupportedException();
        }
    }
}
