/*
 * Holds the settings of one total focusing method context: scan and index offsets, a gain offset,
 * a depth offset interval and a TCG sizing curve, identified by a group id and a context id. The
 * three offsets are bounded values built here around local accessors, and all of them share the
 * notification lock given to the constructor. The depth interval is taken from the caller as it
 * is. ExtractSetup copies the current state into a setup object and ApplySetup writes one back,
 * with the sizing curve applied last; UpdateParameters can reshape the curve on its own.
 */
using System;
using BaseUtil.Net;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal sealed class TotalFocusingMethodContext : IInternalTotalFocusingMethodContext
    {
        private readonly BoundedValue<double> _gainOffset;
        private readonly BoundedValue<double> _scanOffset;
        private readonly BoundedValue<double> _indexOffset;
        private readonly ClosedInterval<double> _depthOffsetInterval;
        private readonly INotificationLock _notificationLock;

        /// <summary>
        /// Tcg and EditableTcgCurve return this same instance, one read-only and one editable, and
        /// TcgGainMap reads the curve's gain map on each access.
        /// </summary>
        private readonly TcgSizingCurve _tcgCurve;

        public uint ID { get { return this.Identifier.ContextId; } }
        public ContextIdentifier Identifier { get; }

        public IBoundedValue<double> ScanOffset { get { return this._scanOffset; } }
        public IBoundedValue<double> IndexOffset { get { return this._indexOffset; } }
        public IClosedInterval<double> DepthOffsetInterval { get { return this._depthOffsetInterval; } }
        public IBoundedValue<double> GainOffset { get { return this._gainOffset; } }
        public IReadOnlySizingCurve Tcg { get { return this._tcgCurve; } }
        public ISizingCurve EditableTcgCurve { get { return this._tcgCurve; } }
        public float[] TcgGainMap { get { return this._tcgCurve.GainMap; } }
        internal TotalFocusingMethodContext(uint groupId, uint id, double scanOffset, double indexOffset, ClosedInterval<double> depthOffsetInterval, INotificationLock notificationLock, int pointQuantity, double distanceBetweenPoints)
        {
            // Both checks run before any field is set, so a null argument leaves no half-built
            // context.
            if (depthOffsetInterval == null) { throw new ArgumentNullException("depthOffsetInterval"); }
            if (notificationLock == null) { throw new ArgumentNullException("notificationLock"); }

            this.Identifier = new ContextIdentifier { GroupId = groupId, ContextId = id };

            this._notificationLock = notificationLock;

            // Scan and index offsets have no boundary or resolution limit and are in millimetres.
            // They start from the constructor arguments, carry a false flag accessor and use the
            // shared notification lock.
            this._scanOffset = new BoundedValue<double>(new UnlimitedBoundary<double>(), new UnlimitedResolution<double>(), new LocalValueAccessor<double>(scanOffset), new LocalValueAccessor<bool>(false), UnitType.Millimeter, new DebugInformation(0, "TotalFocusingMethodContext.ScanOffset"), this._notificationLock);
            this._indexOffset = new BoundedValue<double>(new UnlimitedBoundary<double>(), new UnlimitedResolution<double>(), new LocalValueAccessor<double>(indexOffset), new LocalValueAccessor<bool>(false), UnitType.Millimeter, new DebugInformation(0, "TotalFocusingMethodContext.IndexOffset"), this._notificationLock);
            this._depthOffsetInterval = depthOffsetInterval;
            // Unlike the other two offsets, gain does not come from an argument and always starts
            // at 0 dB.
            this._gainOffset = new BoundedValue<double>(new UnlimitedBoundary<double>(), new UnlimitedResolution<double>(), new LocalValueAccessor<double>(0d), new LocalValueAccessor<bool>(false), UnitType.Decibel, new DebugInformation(0, "TotalFocusingMethodContext.GainOffset"), this._notificationLock);

            // The curve is sized from pointQuantity and distanceBetweenPoints; UpdateParameters
            // later passes new values to the same curve.
            this._tcgCurve = new TcgSizingCurve(pointQuantity, distanceBetweenPoints);
        }

        public void Dispose()
        {
            // Only the three bounded values built in the constructor are disposed; the depth
            // interval supplied by the caller and the curve are not touched.
            this._gainOffset.Dispose();
            this._scanOffset.Dispose();
            this._indexOffset.Dispose();
        }

        public TotalFocusingMethodContextSetup ExtractSetup()
        {
            // The uint ID is cast to Int32, which wraps in the default unchecked context, so an id
            // of 4294967295 would be stored as -1.
            return new TotalFocusingMethodContextSetup
            {
                Identifier = (Int32)this.ID,
                ScanOffset = this._scanOffset.Value,
                IndexOffset = this._indexOffset.Value,
                DepthOffsetIntervalMin = this._depthOffsetInterval.Minimum.Value,
                DepthOffsetIntervalMax = this._depthOffsetInterval.Maximum.Value,
                GainOffset = this._gainOffset.Value,
                SizingCurve = this._tcgCurve.ExtractSetup()
            };
        }

        public void ApplySetup(TotalFocusingMethodContextSetup newSetup, ISizingCurveValidator curveValidator)
        {
            // Values are written in a fixed order: scan, index, depth minimum then maximum, gain,
            // and the sizing curve last through ApplySizingCurveSetup, which callers can also use
            // to replace the curve alone.
            this._scanOffset.Value = newSetup.ScanOffset;
            this._indexOffset.Value = newSetup.IndexOffset;
            this._depthOffsetInterval.SetMinValue(newSetup.DepthOffsetIntervalMin);
            this._depthOffsetInterval.SetMaxValue(newSetup.DepthOffsetIntervalMax);
            this._gainOffset.Value = newSetup.GainOffset;

            this.ApplySizingCurveSetup(newSetup.SizingCurve, curveValidator);
        }

        public void ApplySizingCurveSetup(SizingCurveSetup setup, ISizingCurveValidator curveValidator)
        {
            // The validator is handed straight to the curve, which decides how the new setup is
            // checked.
            this._tcgCurve.ApplySetup(setup, curveValidator);
        }

        public void UpdateParameters(int pointQuantity, double distanceBetweenPoints)
        {
            this._tcgCurve.UpdateParameters(pointQuantity, distanceBetweenPoints);
        }
    }
}
