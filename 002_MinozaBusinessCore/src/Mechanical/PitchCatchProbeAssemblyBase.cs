/*
 * Combines a pulser and a receiver probe positioning into one pitch-catch assembly that exposes
 * four bounded values: probe center separation in millimetres, skew in degrees, and assembly scan
 * and index offsets. The assembly offsets are the midpoints of the two probes' offsets. Changing
 * the separation or the index offset places each probe's index offset around that midpoint, and a
 * scan offset change is written to both probes unchanged. The constructor builds the bounded
 * values, but a derived class must then call Initialize to derive the separation from the probes'
 * current positions, bound it by the specimen and subscribe to probe events. Dispose releases the
 * bounded values and removes those subscriptions.
 */
using System;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Specimen;
using Minoza.BusinessCore.Utils;
using Minoza.Model.UltrasoundTechnology;
using PartType = Minoza.Model.Specimen.PartType;

namespace Minoza.BusinessCore.Mechanical
{
    internal abstract class PitchCatchProbeAssemblyBase : IPitchCatchProbeAssembly, IDisposable
    {
        /// <summary>
        /// Each bounded value below reads and writes its backing field further down; the separation
        /// is kept in millimetres and the assembly offsets in metres.
        /// </summary>
        private readonly BoundedValue<double> _probeCenterSeparation;

        private readonly BoundedValue<double> _skew;
        private readonly BoundedValue<double> _scanOffset;
        private readonly BoundedValue<double> _indexOffset;

        private double _probeCenterSeparationValue;
        private double _skewValue;
        private double _assemblyIndexOffsetInMeter;
        private double _assemblyScanOffsetInMeter;

        public ConnectorIdentifier PulserConnectorId { get; }

        public ConnectorIdentifier ReceiverConnectorId { get; }

        public IProbePositioning PulserPositioning { get; }

        public IProbePositioning ReceiverPositioning { get; }

        public IBoundedValue<double> ProbeCenterSeparation
        {
            get { return _probeCenterSeparation; }
        }

        public IBoundedValue<double> Skew
        {
            get { return _skew; }
        }

        public IBoundedValue<double> IndexOffset
        {
            get { return _indexOffset; }
        }

        public IBoundedValue<double> ScanOffset
        {
            get { return _scanOffset; }
        }

        protected ISpecimen Specimen { get; private set; }

        protected PitchCatchProbeAssemblyBase(IProbePositioning pulserPositioning, IProbePositioning receiverPositioning,
            ISpecimen specimen)
        {
            PulserConnectorId = pulserPositioning.ConnectorIdentifier;
            PulserPositioning = pulserPositioning;
            ReceiverConnectorId = receiverPositioning.ConnectorIdentifier;
            ReceiverPositioning = receiverPositioning;
            Specimen = specimen;

            // Skew is read from the pulser alone, and the midpoints are computed before the
            // bounded values are built, because their getters read these fields.
            _skewValue = pulserPositioning.Skew.Value;
            UpdateAssemblyOffsets();
            _probeCenterSeparation = InitializeProbeCenterSeparation();
            _skew = InitializeSkew();
            _scanOffset = InitializeScanOffset();
            _indexOffset = InitializeIndexOffset();
        }

        /// <summary>
        /// Kept apart from the constructor because it calls the virtual beam offset methods, so a
        /// derived override only sees its own fields if the derived constructor sets them first.
        /// </summary>
        protected void Initialize()
        {
            InitializeProbeCenterSeparationFromPulserPosition();
            UpdateProbeCenterSeparationMaximum();
            Subscribe();
        }

        public bool HasMatchingConnectorId(ConnectorIdentifier connectorIdentifier)
        {
            return (connectorIdentifier == PulserConnectorId) || (connectorIdentifier == ReceiverConnectorId);
        }

        public virtual void ChangeSpecimen(Specimen.Specimen specimen)
        {
            Specimen = specimen;
        }

        /// <summary>
        /// Raises an index offset notification on each probe without changing any stored value.
        /// </summary>
        public virtual void UpdateGeometry()
        {
            PulserPositioning.ForceIndexOffsetChanged();
            ReceiverPositioning.ForceIndexOffsetChanged();
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Skew can only be flipped when neither probe's skew is read-only.
        /// </summary>
        public bool CanFlipSkew()
        {
            return !PulserPositioning.Skew.IsReadOnly && !ReceiverPositioning.Skew.IsReadOnly;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            // Unsubscribe also runs when Initialize was never called; removing handlers that were
            // never added does nothing.
            _probeCenterSeparation.Dispose();
            _scanOffset.Dispose();
            _indexOffset.Dispose();
            _skew.Dispose();

            Unsubscribe();
        }

        /// <summary>
        /// The value arrives in millimetres; after notifying listeners, both probes are moved to
        /// match it.
        /// </summary>
        protected virtual void SetProbeCenterSeparation(double value)
        {
            _probeCenterSeparationValue = value;
            _probeCenterSeparation.NotifyValuePropertyChanged();
            UpdateIndexProbePositioning();
        }

        /// <summary>
        /// Both beam offsets default to zero; derived classes override them to widen each probe's
        /// distance from the midpoint.
        /// </summary>
        protected virtual double GetPulserBeamOffsetInMeter()
        {
            return 0;
        }

        protected virtual double GetReceiverBeamOffsetInMeter()
        {
            return 0;
        }

        protected void InitializeProbeCenterSeparationFromPulserPosition()
        {
            double pulserBeamOffset = Math.Abs(GetPulserBeamOffsetInMeter());
            // The one pulser beam offset is added on both sides before the metre difference is
            // turned into millimetres, e.g. receiver 0.02 m, pulser -0.02 m and offset 0.001 m
            // give (0.021 + 0.021) * 1000 = 42 mm.
            double pitchInMm = ((ReceiverPositioning.IndexOffset.Value + pulserBeamOffset) - (PulserPositioning.IndexOffset.Value - pulserBeamOffset)) * 1000;
            _probeCenterSeparationValue = pitchInMm;
        }

        private void UpdateAssemblyOffsets()
        {
            _assemblyScanOffsetInMeter = (PulserPositioning.ScanOffset.Value + ReceiverPositioning.ScanOffset.Value) / 2;
            _assemblyIndexOffsetInMeter = (PulserPositioning.IndexOffset.Value + ReceiverPositioning.IndexOffset.Value) / 2;
        }

        private void Subscribe()
        {
            // Any value change on either probe, whatever the property name, is passed on as a scan
            // offset change, while read-only state follows the pulser only.
            PulserPositioning.ValuePropertyChanged += OnScanOffsetSubValuesChanged;
            ReceiverPositioning.ValuePropertyChanged += OnScanOffsetSubValuesChanged;
            PulserPositioning.ScanOffset.ReadOnlyChanged += OnScanOffsetReadOnlyChanged;
        }

        private void Unsubscribe()
        {
            PulserPositioning.ValuePropertyChanged -= OnScanOffsetSubValuesChanged;
            ReceiverPositioning.ValuePropertyChanged -= OnScanOffsetSubValuesChanged;
            PulserPositioning.ScanOffset.ReadOnlyChanged -= OnScanOffsetReadOnlyChanged;
        }

        private void OnScanOffsetSubValuesChanged(IProbePositioning sender, string propertyName, double previousValue)
        {
            _scanOffset.NotifyValuePropertyChanged();
        }

        private void OnScanOffsetReadOnlyChanged(object sender, EventArgs e)
        {
            _scanOffset.NotifyReadOnlyPropertyChanged();
        }

        private void UpdateProbeCenterSeparationMaximum()
        {
            // For axial specimens the separation may not exceed the pipe or bar diameter in
            // millimetres; otherwise the maximum is the full boundary used at construction.
            if (Specimen.IsAxial())
            {
                _probeCenterSeparation.Maximum = 2 * GetPipeRadius(Specimen, UnitType.Millimeter);
            }
            else
            {
                _probeCenterSeparation.Maximum = 1000000;
            }
        }

        private BoundedValue<double> InitializeProbeCenterSeparation()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(() => _probeCenterSeparationValue, SetProbeCenterSeparation)
                .SetFullBoundary(0, 1000000) // mm
                .SetUnitType(UnitType.Millimeter)
                .BuildResult("ProbeCenterSeparation");
        }

        private BoundedValue<double> InitializeSkew()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(() => _skewValue, SetSkew)
                .SetFixedResolution(10E-12) //RFE 397756
                .SetUnitType(UnitType.Degree)
                .BuildResult("Skew");
        }

        private BoundedValue<double> InitializeScanOffset()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(GetScanOffset, SetScanOffset)
                .SetReadOnly(() => PulserPositioning.ScanOffset.IsReadOnly)
                .SetDelegatedResolution(()=>PulserPositioning.ScanOffset.Resolution, (double value) => { throw new NotSupportedException(); })
                .SetUnitType(PulserPositioning.ScanOffset.Unit)
                .BuildResult("ScanOffset");
        }

        private BoundedValue<double> InitializeIndexOffset()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(GetIndexOffset,SetIndexOffset)
                .SetFixedResolution(10E-12) //RFE 397756
                .SetUnitType(PulserPositioning.IndexOffset.Unit)
                .BuildResult("IndexOffset");
        }

        public void UpdateIndexProbePositioning()
        {
            // The separation is halved and turned from millimetres into metres, so each probe sits
            // half of it, plus its beam offset, away from the assembly midpoint.
            double probeCenterSeparation = _probeCenterSeparationValue / 1000 / 2; //[m]
            double pulserBeamOffset = GetPulserBeamOffsetInMeter(); //[m]
            double receiverBeamOffset = GetReceiverBeamOffsetInMeter(); //[m]

            double pulserOffset = probeCenterSeparation + pulserBeamOffset;
            // The offset is placed on the negative side unless SkewUtils.IsSkew270 accepts the
            // probe's skew, e.g. with a 40 mm separation, zero beam offsets and a 0.1 m midpoint,
            // a pulser it rejects goes to 0.08 m and a receiver it accepts goes to 0.12 m.
            if (!SkewUtils.IsSkew270(PulserPositioning.Skew.Value))
            {
                pulserOffset *= -1;
            }
            double pulserValue = _assemblyIndexOffsetInMeter + pulserOffset;
            
            double receiverOffset = probeCenterSeparation + receiverBeamOffset;
            if (!SkewUtils.IsSkew270(ReceiverPositioning.Skew.Value))
            {
                receiverOffset *= -1;
            }
            double receiverValue = _assemblyIndexOffsetInMeter + receiverOffset;

            PulserPositioning.SetIndexOffset(pulserValue);
            ReceiverPositioning.SetIndexOffset(receiverValue);
        }

        private void SetSkew(double value)
        {
            _skewValue = value;

            // When the probes share a skew both follow the new value; otherwise the receiver is
            // set opposite, e.g. 90 gives 270 and 270 gives 450 % 360 = 90.
            if (Comparison.AreApproximatelyEqual(PulserPositioning.Skew.Value, ReceiverPositioning.Skew.Value))
            {
                PulserPositioning.SetSkewAngle(value);
                ReceiverPositioning.SetSkewAngle(value);
            }
            else
            {
                PulserPositioning.SetSkewAngle(value);
                ReceiverPositioning.SetSkewAngle((value + 180) % 360);
            }

            // After the skew changes, the maximum is recomputed and the midpoints are re-read from
            // the probes, but the probes are not repositioned and the separation is not
            // recomputed.
            UpdateProbeCenterSeparationMaximum();
            UpdateAssemblyOffsets();
            _indexOffset.NotifyValuePropertyChanged();
        }

        protected virtual void SetIndexOffset(double value)
        {
            // Moving the midpoint shifts both probes together and keeps the separation.
            _assemblyIndexOffsetInMeter = value;
            UpdateIndexProbePositioning();
        }

        protected virtual void SetScanOffset(double value)
        {
            // Both probes receive the same scan offset, so the assembly keeps no spacing in the
            // scan direction.
            _assemblyScanOffsetInMeter = value;
            PulserPositioning.SetScanOffset(_assemblyScanOffsetInMeter);
            ReceiverPositioning.SetScanOffset(_assemblyScanOffsetInMeter);
        }

        private double GetIndexOffset()
        {
            return _assemblyIndexOffsetInMeter;
        }

        private double GetScanOffset()
        {
            return _assemblyScanOffsetInMeter;
        }
        
        protected static double GetPipeRadius(ISpecimen specimen, UnitType unit)
        {
            // Only Pipe and Bar part types are handled; any other part type throws
            // InvalidOperationException, so an axial specimen must be one of these two.
            if (specimen.PartType.Value == PartType.Pipe)
            {
                return GeometryUtils.ValueIn(specimen.Pipe.OuterRadius, unit);
            }

            if (specimen.PartType.Value == PartType.Bar)
            {
                return GeometryUtils.ValueIn(specimen.Bar.Radius, unit);
            }

            throw new InvalidOperationException();
        }
    }
}
