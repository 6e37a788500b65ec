/*
 * Keeps the model-side picture of one A-scan cycle: a signal curve and optional lower and upper
 * envelope curves, keyed 0, 1 and 2 in DataSets, plus the overlay gates shown over them.
 * Initialize must run first, because it builds the signal curve that UpdateSource later re-points
 * at each new scan. Curves come from the subclass's CreateCurve, so a subclass decides how the X
 * positions are formed. Curves are also tracked in one DisposableComposite, and Dispose releases
 * them together. Once disposal has begun, every public entry point except Initialize(IAScan)
 * returns without doing anything.
 */
namespace Minoza.Model.Layout.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Data;
    using BaseUtil.Net.Disposable;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.BusinessCore;
    using Minoza.BusinessCore.Data;
    using Minoza.Model.Display.Colors;
    using Minoza.Model.Layout.Overlays;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.Gate;
    using Gate = Minoza.Model.Layout.Overlays.Gate;

    internal abstract class AScanCycle : IAscanCycle
    {
        /// <summary>
        /// Set by Dispose and checked by most methods; it turns later calls into no-ops.
        /// </summary>
        private bool _beingDisposed;
        /// <summary>
        /// Remembered from the last UpdateGateSynchronization call and used by
        /// UpdateAbsoluteICrossingPosition.
        /// </summary>
        private bool _isSourceSynchronizationOnICrossing;
        /// <summary>
        /// Handed to every curve this cycle creates; it scales amplitudes by percentageMode / 100.
        /// </summary>
        private readonly float _percentageMode;

        private const int SignalIdentifier = 0;
        private const int LowerEnvelopeIdentifier = 1;
        private const int UpperEnvelopeIdentifier = 2;

        private AScanTwoDimensionalDataSet _signal;
        private AScanTwoDimensionalDataSet _lowerEnvelope;
        private AScanTwoDimensionalDataSet _upperEnvelope;

        /// <summary>
        /// Only the signal and any envelopes that are present are in here; DataSets exposes it
        /// read-only under the interface type.
        /// </summary>
        private readonly CovariantDictionary<int, ITwoDimensionalDataSet, AScanTwoDimensionalDataSet> _polylines
            = new CovariantDictionary<int, ITwoDimensionalDataSet, AScanTwoDimensionalDataSet>();

        /// <summary>
        /// Owns every curve that has been created; envelopes are taken out of it again when they
        /// disappear.
        /// </summary>
        private DisposableComposite _disposables;
        protected abstract AScanTwoDimensionalDataSet CreateCurve(int id, Color displayColor, IAScan ascan, float percentageMode);

        protected AScanCycle(float percentageMode)
        {
            _percentageMode = percentageMode;
            _disposables = new DisposableComposite();
        }

        public IReadOnlyDictionary<int, ITwoDimensionalDataSet> DataSets => _polylines;

        private readonly CovariantDictionary<int, IGate, Gate> _gates = new CovariantDictionary<int, IGate, Gate>();

        public IReadOnlyDictionary<int, IGate> Gates => _gates;


        public double? GateICrossingOffsetRatio { get; set; }

        public void Initialize(AScanSamples businessAScan)
        {
            if (_beingDisposed)
            {
                return;
            }

            // The signal must exist before the envelopes; the envelopes are then created, updated
            // or removed depending on whether the samples carry them.
            Initialize(businessAScan.SignalPoints);
            UpdateEnvelopeReference(ref _lowerEnvelope, LowerEnvelopeIdentifier, businessAScan.LowerEnvelopePoints);
            UpdateEnvelopeReference(ref _upperEnvelope, UpperEnvelopeIdentifier, businessAScan.UpperEnvelopePoints);
        }

        public void Initialize(IAScan aScan)
        {
            // Throws only if disposal has begun while curves are still registered; otherwise the
            // disposing flag is cleared again and the cycle can be reused.
            if (_beingDisposed && _disposables.Count > 0)
            {
                throw new Exception("this AScan Cycle is being disposed...");
            }
            _beingDisposed = false;

            _signal = CreateCurve(SignalIdentifier, UltrasoundColors.AScanSignalColor, aScan, _percentageMode);

            _disposables.Add(_signal);
            // Dictionary Add throws on a duplicate key, so calling this twice on one cycle fails
            // at this line.
            _polylines.Add(SignalIdentifier, _signal);
        }

        /// <summary>
        /// Makes the gate set match the enabled windows: adds missing gates, then removes extra
        /// ones. A gate that already exists keeps the synchronization type it was created with.
        /// </summary>
        public void InitializeGates(Scans.ILayoutGateCollection<GateID> allLayoutGates, IReadOnlyList<IGateWindow> enabledGateWindows, bool sourceSynchronizationOnICrossing)
        {
            if (_beingDisposed)
            {
                return;
            }

            foreach (IGateWindow gateWindow in enabledGateWindows)
            {
                // AddGate skips ids the layout collection does not know and ids that already have
                // a gate.
                AddGate(allLayoutGates, (GateID) gateWindow.GateId, sourceSynchronizationOnICrossing ? AScanSynchronizationType.GateICrossing : AScanSynchronizationType.Pulse);
            }

            if (sourceSynchronizationOnICrossing)
            {
                // In I-crossing mode gate A is always wanted, even when no window enables it.
                AddGate(allLayoutGates, GateID.A, AScanSynchronizationType.GateICrossing);
            }

            // Removal is only attempted when there are more gates than windows. Example: windows
            // {A, B} and gates {A, B, C} gives 1, so C is removed. With I-crossing on, windows {B}
            // and gates {A, B} also give 1, but A is kept and nothing is removed.
            int numberOfGatesToRemove = _gates.Count - enabledGateWindows.Count;
            if (numberOfGatesToRemove > 0)
            {
                var gateIdsToRemove = new List<int>(numberOfGatesToRemove);

                foreach (KeyValuePair<int, Gate> keyValuePair in _gates)
                {
                    // ReSharper disable once PossibleInvalidCastException
                    ushort gateId = (ushort)keyValuePair.Key;
                    bool isGateInEnabledGateWindowsList = enabledGateWindows.Any(gateWindow => gateWindow.GateId == gateId);
                    if (isGateInEnabledGateWindowsList == false)
                    {
                        if (sourceSynchronizationOnICrossing && gateId == (ushort)GateID.A)
                        {
                            continue;
                        }

                        gateIdsToRemove.Add(keyValuePair.Key);
                    }
                }

                // Ids are collected first and removed afterwards, because removing entries while
                // enumerating the dictionary would fail.
                foreach (var gateIdToBeRemoved in gateIdsToRemove)
                {
                    _gates.Remove(gateIdToBeRemoved);
                }
            }
        }

        public void UpdateSource(AScanSamples businessAScan)
        {
            if (_beingDisposed)
            {
                return;
            }
            UpdateSource(businessAScan.SignalPoints);
            UpdateEnvelopeReference(ref _lowerEnvelope, LowerEnvelopeIdentifier, businessAScan.LowerEnvelopePoints);
            UpdateEnvelopeReference(ref _upperEnvelope, UpperEnvelopeIdentifier, businessAScan.UpperEnvelopePoints);
        }

        public void UpdateSource(IAScan businessAScan)
        {
            if (_beingDisposed)
            {
                return;
            }
            _signal.UpdateSource(businessAScan);
        }

        public void UpdateGateSynchronization(IReadOnlyList<IGateWindow> enabledGateWindows, IAScan referenceAScan, IGateSynchronization gateSynchronization, bool sourceSynchronizationOnICrossing)
        {
            if (_beingDisposed)
            {
                return;
            }

            // A scan with no data leaves the gates and the stored synchronization flag as they
            // were.
            if (referenceAScan.IsNoData)
            {
                return;
            }

            _isSourceSynchronizationOnICrossing = sourceSynchronizationOnICrossing;

            // Every gate is given the axis that matches the scan's correction level, so gate
            // positions share the curve's units.
            IReadOnlyAxis ultrasoundAxis = GetUltrasoundAxis(referenceAScan);
            foreach (IGateWindow gateWindow in enabledGateWindows)
            {
                // Windows with no matching gate are skipped, so InitializeGates must have run
                // first.
                if (_gates.TryGetValue(gateWindow.GateId, out Gate gate))
                {
                    gate.UpdateData(gateWindow, ultrasoundAxis, referenceAScan.CorrectionLevel, gateSynchronization, sourceSynchronizationOnICrossing);
                }
            }

            // when source synchronization is on I and there is no GateWindow for the gate A we have to update the newly created gate
            if (_isSourceSynchronizationOnICrossing)
            {
                foreach (KeyValuePair<int, Gate> keyValuePair in _gates)
                {
                    keyValuePair.Value.UpdateGateStartInAscanSynchronization(gateSynchronization);
                }
            }
        }

        public void UpdateAbsoluteICrossingPosition(bool publish, float absoluteICrossingPosition, IAScan referenceAScan)
        {
            if (_beingDisposed)
            {
                return;
            }

            // The ratio is kept only when data is published and the source is not already
            // synchronized on I; in every other case it is cleared to null.
            if (publish && _isSourceSynchronizationOnICrossing == false)
            {
                IReadOnlyAxis ultrasoundAxis = GetUltrasoundAxis(referenceAScan);
                GateICrossingOffsetRatio = ConvertBusinessPositionToRatio(absoluteICrossingPosition, ultrasoundAxis);
            }
            else
            {
                GateICrossingOffsetRatio = null;
            }
        }

        public virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _beingDisposed = true;
                // The gates are not cleared here; only the curves are dropped and disposed.
                _polylines.Clear();
                _disposables?.Dispose();
                _disposables = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void AddGate(Scans.ILayoutGateCollection<GateID> allLayoutGates, GateID gateId, AScanSynchronizationType aScanSynchronizationType)
        {
            if (allLayoutGates.Gates.TryGetValue(gateId, out IValueProperty<IGate> layoutGate) && _gates.ContainsKey((ushort)gateId) == false)
            {
                // ReSharper disable once PossibleInvalidCastException
                var model = new Gate(layoutGate.Value, aScanSynchronizationType);
                _gates.Add((ushort)gateId, model);
            }
        }

        /// <summary>
        /// Keeps one envelope slot in step with the samples. A null envelope removes an existing
        /// curve, a first non-null envelope creates one, and later envelopes re-point the existing
        /// curve. The ref argument lets the caller's field follow these changes.
        /// </summary>
        private void UpdateEnvelopeReference(ref AScanTwoDimensionalDataSet concreteInstance, int key, IAScan businessAScanEnvelope)
        {
            if (_beingDisposed)
            {
                return;
            }

            if (businessAScanEnvelope == null)
            {
                if (concreteInstance == null)
                {
                    return;
                }
                // The curve is taken out of the composite before the slot is nulled, so it is no
                // longer tracked for disposal.
                _disposables.Remove(_polylines[key]);
                _polylines.Remove(key);
                concreteInstance = null;
                return;
            }

            if (concreteInstance == null)
            {
                concreteInstance = CreateCurve(key, UltrasoundColors.EnvelopeSignalColor, businessAScanEnvelope, _percentageMode);

                _disposables.Add(concreteInstance);
                _polylines.Add(key, concreteInstance);
            }
            else
            {
                concreteInstance.UpdateSource(businessAScanEnvelope);
            }
        }

        /// <summary>
        /// Picks the axis that matches the correction level, the same choice the position list
        /// makes per point. Any other level throws NotSupportedException.
        /// </summary>
        private static IReadOnlyAxis GetUltrasoundAxis(IAScan referenceAScan)
        {
            switch (referenceAScan.CorrectionLevel)
            {
                case UltrasoundPositionCorrectionLevel.SoundPath:
                    return referenceAScan.HalfPathDistanceAxis;

                case UltrasoundPositionCorrectionLevel.AngleCorrected:
                    return referenceAScan.AngleCorrectedDepthAxis;

                case UltrasoundPositionCorrectionLevel.VolumeCorrected:
                    return referenceAScan.VolumeDepthAxis;
                default:
                    throw new NotSupportedException($"Invalid or unsupported {nameof(UltrasoundPositionCorrectionLevel)} '{referenceAScan.CorrectionLevel}'.");
            }
        }

        private static double ConvertBusinessPositionToRatio(float businessPosition, IReadOnlyAxis businessAxis)
        {
            // Example: axis start 10, range 40, position 30 gives (30 - 10) / 40 = 0.5. A range of
            // zero gives infinity or NaN in floating point.
            return (businessPosition - businessAxis.Start) / businessAxis.Range;
        }
    }
}
