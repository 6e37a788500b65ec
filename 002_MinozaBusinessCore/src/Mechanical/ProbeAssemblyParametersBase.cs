/*
 * Links a pulser and a receiver probe positioning into one assembly, exposing probe center
 * separation, skew, scan offset and index offset as bounded values. Their getters and setters work
 * on shared fields or on the two positionings. Assembly scan and index offsets are the midpoints
 * of the two probes' offsets in meters, while the separation is held in millimeters. Changing the
 * separation or the assembly index places both probes symmetrically around that index. Derived
 * classes must call Initialize after construction to compute the separation, set its maximum and
 * subscribe; Dispose releases the values and the subscription.
 */
using System;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.BusinessCore.Utils;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Mechanical
{
    internal abstract class ProbeAssemblyParametersBase : IProbeAssemblyParameters
    {
        /// <summary>
        /// Upper limit on separation for non-axial specimens, also used as the initial boundary.
        /// </summary>
        private const double DefaultMaximumPcs = 1e6;

        private readonly BoundedValue<double> _probeCenterSeparation;
        private readonly BoundedValue<double> _skew;
        private readonly BoundedValue<double> _scanOffset;
        private readonly BoundedValue<double> _indexOffset;

        /// <summary>
        /// Separation in millimeters. This is the backing field that the ProbeCenterSeparation
        /// bounded value reads and writes.
        /// </summary>
        private double _probeCenterSeparationValue;
        /// <summary>
        /// Midpoints in meters. UpdateAssemblyOffsets recomputes them from the probes; otherwise
        /// only the setters below change them.
        /// </summary>
        private double _assemblyIndexOffsetInMeter;
        private double _assemblyScanOffsetInMeter;

        public ProbeAssemblyIdentifier PulserProbeAssemblyId { get; }
        public ProbeAssemblyIdentifier ReceiverProbeAssemblyId { get; }

        public IProbePositioning PulserPositioning { get; }
        public IProbePositioning ReceiverPositioning { get; }

        public IBoundedValue<double> ProbeCenterSeparation => _probeCenterSeparation;
        public IBoundedValue<double> Skew => _skew;
        public IBoundedValue<double> IndexOffset => _indexOffset;
        public IBoundedValue<double> ScanOffset => _scanOffset;

        protected ISpecimen Specimen { get; private set; }

        protected ProbeAssemblyParametersBase(IProbePositioning pulserPositioning, IProbePositioning receiverPositioning, ISpecimen specimen)
        {
            PulserProbeAssemblyId = pulserPositioning.ProbeAssemblyIdentifier;
            PulserPositioning = pulserPositioning;
            ReceiverProbeAssemblyId = receiverPositioning.ProbeAssemblyIdentifier;
            ReceiverPositioning = receiverPositioning;
            Specimen = specimen;

            // Midpoints are computed before the bounded values are built, because the value
            // getters read these fields.
            UpdateAssemblyOffsets();

            _probeCenterSeparation = InitializeProbeCenterSeparation();
            _skew = InitializeSkew();
            _scanOffset = InitializeScanOffset();
            _indexOffset = InitializeIndexOffset();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed cleanup is done; when disposing is false, nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) { return; }

            _probeCenterSeparation.Dispose();
            _scanOffset.Dispose();
            _indexOffset.Dispose();
            _skew.Dispose();

            Unsubscribe();
        }

        /// <summary>
        /// Until a derived class calls this, the separation stays 0 and read-only changes of the
        /// pulser scan offset are not forwarded. The separation is computed before its maximum
        /// because the maximum step reads Specimen independently.
        /// </summary>
        protected void Initialize()
        {
            InitializeProbeCenterSeparationFromPulserPosition();
            UpdateProbeCenterSeparationMaximum();
            Subscribe();
        }

        public virtual void UpdateFromProbePositionings()
        {
            UpdateAssemblyOffsets();
            InitializeProbeCenterSeparationFromPulserPosition();
            UpdateProbeCenterSeparationMaximum();
        }

        /// <summary>
        /// Both index offsets are zeroed, so with the base zero beam offsets the recomputed
        /// separation becomes 0. Probe scan offsets are untouched, so the scan midpoint zeroed here
        /// is recomputed from them inside UpdateFromProbePositionings.
        /// </summary>
        public virtual void ResetToDefaultValues()
        {
            _assemblyIndexOffsetInMeter = 0f;
            _assemblyScanOffsetInMeter = 0f;
            PulserPositioning.IndexOffset.Value = 0f;
            ReceiverPositioning.IndexOffset.Value = 0f;

            UpdateFromProbePositionings();
        }

        /// <summary>
        /// Only the specimen is replaced. The separation maximum follows it on the next skew
        /// change, UpdateFromProbePositionings or Initialize.
        /// </summary>
        public virtual void ChangeSpecimen(ISpecimen specimen)
        {
            Specimen = specimen;
        }

        /// <summary>
        /// Makes both probes raise their index-offset change, so dependants see an index change
        /// even though no offset is written here.
        /// </summary>
        public virtual void UpdateGeometry()
        {
            PulserPositioning.ForceIndexOffsetChanged();
            ReceiverPositioning.ForceIndexOffsetChanged();
        }

        /// <summary>
        /// Skew can be flipped only when both probes allow writing it.
        /// </summary>
        public bool CanFlipSkew()
        {
            return !PulserPositioning.Skew.IsReadOnly && !ReceiverPositioning.Skew.IsReadOnly;
        }

        /// <summary>
        /// Keeps the assembly index midpoint and moves both probes apart or together around it.
        /// </summary>
        protected virtual void SetProbeCenterSeparation(double value)
        {
            _probeCenterSeparationValue = value;
            _probeCenterSeparation.NotifyValuePropertyChanged();

            UpdateIndexProbePositioning();
        }

        /// <summary>
        /// Beam offsets are 0 in the base class. Overrides shift each probe's computed index
        /// position by that many meters.
        /// </summary>
        protected virtual double GetPulserBeamOffsetInMeter()
        {
            return 0;
        }

        protected virtual double GetReceiverBeamOffsetInMeter()
        {
            return 0;
        }

        /// <summary>
        /// Measures separation from the current probe positions with beam offsets removed,
        /// converting meters to millimeters. Example with skew not 90 and zero beam offsets: a
        /// pulser at 0.03 m and a receiver at -0.02 m give |0.05| * 1000 = 50 mm. At skew 90 the
        /// beam-offset signs swap, mirroring UpdateIndexProbePositioning so the two stay inverse.
        /// </summary>
        protected void InitializeProbeCenterSeparationFromPulserPosition()
        {
            var pulserBeamOffset = GetPulserBeamOffsetInMeter();
            var receiverBeamOffset = GetReceiverBeamOffsetInMeter();

            double pulserIndex, receiverIndex;
            if (SkewUtils.IsSkew90(PulserPositioning.Skew.Value))
            {
                pulserIndex = PulserPositioning.IndexOffset.Value + pulserBeamOffset;
                receiverIndex = ReceiverPositioning.IndexOffset.Value - receiverBeamOffset;
            }
            else
            {
                pulserIndex = PulserPositioning.IndexOffset.Value - pulserBeamOffset;
                receiverIndex = ReceiverPositioning.IndexOffset.Value + receiverBeamOffset;
            }

            var pcs = Math.Abs(pulserIndex - receiverIndex) * 1000d;
            _probeCenterSeparationValue = pcs;
        }

        private void UpdateAssemblyOffsets()
        {
            _assemblyScanOffsetInMeter = (PulserPositioning.ScanOffset.Value + ReceiverPositioning.ScanOffset.Value) / 2;
            _assemblyIndexOffsetInMeter = (PulserPositioning.IndexOffset.Value + ReceiverPositioning.IndexOffset.Value) / 2;
        }

        private void Subscribe()
        {
            PulserPositioning.ScanOffset.ReadOnlyChanged += OnScanOffsetReadOnlyChanged;
        }

        private void Unsubscribe()
        {
            PulserPositioning.ScanOffset.ReadOnlyChanged -= OnScanOffsetReadOnlyChanged;
        }

        private void OnScanOffsetReadOnlyChanged(object sender, EventArgs e)
        {
            _scanOffset.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Axial specimens cap separation at the diameter, twice the radius from GetPipeRadius;
        /// that call throws for part types other than pipe, curved plate and bar.
        /// </summary>
        private void UpdateProbeCenterSeparationMaximum()
        {
            if (Specimen.IsAxial())
            {
                _probeCenterSeparation.Maximum = GetPipeRadius(Specimen) * 2;
            }
            else
            {
                _probeCenterSeparation.Maximum = DefaultMaximumPcs;
            }
        }

        /// <summary>
        /// Separation starts bounded by 0 and DefaultMaximumPcs; Initialize narrows the maximum for
        /// axial specimens.
        /// </summary>
        private BoundedValue<double> InitializeProbeCenterSeparation()
        {
            var builder =  ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(InitializeProbeCenterSeparation));
            builder.SetValue(() => _probeCenterSeparationValue, SetProbeCenterSeparation);
            builder.SetFullBoundary(0d, DefaultMaximumPcs);
            builder.SetUnitType(UnitType.Millimeter);
            return builder.BuildResult("ProbeCenterSeparation");
        }

        private BoundedValue<double> InitializeSkew()
        {
            var builder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(InitializeSkew));
            builder.SetValue(GetSkew, SetSkew);
            // Skew and index offset use a fixed resolution of 1e-11 instead of the probes' own
            // resolution.
            builder.SetFixedResolution(1e-11);
            builder.SetUnitType(UnitType.Degree);
            return builder.BuildResult("Skew");
        }

        private BoundedValue<double> InitializeScanOffset()
        {
            var builder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(InitializeScanOffset));
            builder.SetValue(GetScanOffset, SetScanOffset);
            // Scan offset mirrors the pulser's read-only state and resolution, and setting its
            // resolution through this value throws NotSupportedException. Subscribe forwards the
            // pulser's read-only changes so this value can announce them.
            builder.SetReadOnly(() => PulserPositioning.ScanOffset.IsReadOnly);
            builder.SetDelegatedResolution(() => PulserPositioning.ScanOffset.Resolution, v => { throw new NotSupportedException(); });
            builder.SetUnitType(PulserPositioning.ScanOffset.Unit);
            return builder.BuildResult("ScanOffset");
        }

        private BoundedValue<double> InitializeIndexOffset()
        {
            var builder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(InitializeIndexOffset));
            builder.SetValue(GetIndexOffset, SetIndexOffset);
            builder.SetFixedResolution(1e-11);
            builder.SetUnitType(PulserPositioning.IndexOffset.Unit);
            return builder.BuildResult(nameof(IndexOffset));
        }

        /// <summary>
        /// Places both probes symmetrically about the assembly index. Continuing the example, 50 mm
        /// gives 0.025 m per side around a midpoint of 0.005 m. So with skew not 90 the pulser goes
        /// to 0.03 m and the receiver to -0.02 m; at skew 90 the sides swap and the pulser takes
        /// the lower index.
        /// </summary>
        public void UpdateIndexProbePositioning()
        {
            var pcsOverTwo = _probeCenterSeparationValue / 1000 / 2;
            var pulserBeamOffset = GetPulserBeamOffsetInMeter();
            var receiverBeamOffset = GetReceiverBeamOffsetInMeter();

            double pulserIndex, receiverIndex;
            if (SkewUtils.IsSkew90(PulserPositioning.Skew.Value))
            {
                pulserIndex = _assemblyIndexOffsetInMeter - pcsOverTwo - pulserBeamOffset;
                receiverIndex = _assemblyIndexOffsetInMeter + pcsOverTwo + receiverBeamOffset;
            }
            else
            {
                pulserIndex = _assemblyIndexOffsetInMeter + pcsOverTwo + pulserBeamOffset;
                receiverIndex = _assemblyIndexOffsetInMeter - pcsOverTwo - receiverBeamOffset;
            }

            PulserPositioning.SetIndexOffset(pulserIndex);
            ReceiverPositioning.SetIndexOffset(receiverIndex);
        }

        private double GetSkew()
        {
            return PulserPositioning.Skew.Value;
        }

        /// <summary>
        /// If both probes share a skew, both get the new angle. Otherwise the receiver is set
        /// opposite: 90 gives the receiver 270, and 300 gives 120. Then the separation maximum and
        /// midpoints are refreshed, and the index offset value is told to notify.
        /// </summary>
        private void SetSkew(double value)
        {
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

            UpdateProbeCenterSeparationMaximum();
            UpdateAssemblyOffsets();
            _indexOffset.NotifyValuePropertyChanged();
        }

        protected virtual void SetIndexOffset(double value)
        {
            // Only the midpoint changes while the separation stays, so both probes shift by the
            // same amount.
            _assemblyIndexOffsetInMeter = value;
            UpdateIndexProbePositioning();
        }

        protected virtual void SetScanOffset(double value)
        {
            // Both probes get the same scan offset, so their midpoint equals the new value.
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

        /// <summary>
        /// Pipes and curved plates use the outer radius and bars their radius; any other part type
        /// throws InvalidOperationException.
        /// </summary>
        protected static double GetPipeRadius(ISpecimen specimen)
        {
            switch (specimen.PartType.Value)
            {
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    return specimen.Pipe.OuterRadius.Value;

                case PartType.Bar:
                    return specimen.Bar.Radius.Value;
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
