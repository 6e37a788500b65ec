/*
 * Models one beam's position from a probe positioning, the beam's primary and secondary offsets,
 * and its skew. Universe offsets and mechanical skew are recomputed from current probe values on
 * every read, not stored. Setting the scan offset rounds to the resolution and ignores
 * approximately unchanged values. It moves the secondary offset only when the probe skew is 90 or
 * 270, yet raises ScanOffsetChanged and the setup-changed event even when the skew left the offset
 * as it was.
 */
using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.FocalLaws
{
    internal abstract class BeamPositioningBase : IInternalBeamPositioning
    {
        private readonly IProbePositioning _probePositioning;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private double _scanOffsetResolution;

        public event Action ScanOffsetChanged;
        public event Action RefractedAngleChanged;

        public virtual double RefractedAngle { get; set; }
        public virtual double BeamPrimaryOffset { get; set; }

        /// <summary>
        /// Computed once in the constructor; later RefractedAngle changes do not update it.
        /// </summary>
        public double RefractedAngleRelativeToProbe { get; }

        /// <summary>
        /// Both skews return the same constructor value.
        /// </summary>
        public double SkewRelativeToTransducer => BeamSkewAngle;
        public double SkewRelativeToProbe => BeamSkewAngle;
        public double SkewRelativeToMechanical => GetSkewRelativeToMechanical();

        public double ScanOffsetRelativeToUniverse
        {
            get { return GetScanOffsetRelativeToUniverse(); }
            set
            {
                // Rounding happens before the comparison, so changes smaller than the resolution
                // are ignored.
                double roundedValue = Rounding.RoundToResolution(value, _scanOffsetResolution);

                double oldScanOffsetRelativeToUniverse = GetScanOffsetRelativeToUniverse();

                if (roundedValue.AreApproximatelyEqual(oldScanOffsetRelativeToUniverse))
                {
                    return;
                }

                SetScanOffsetRelativeToUniverse(roundedValue);
                ScanOffsetChanged?.Invoke();
                _setupChangedEventRaiser?.RaiseSetupChangedEvent();
            }
        }

        public double IndexOffsetRelativeToUniverse => GetIndexOffsetRelativeToUniverse();

        public double BeamSkewAngle { get; }
        public double BeamRefractedAngle { get; }
        /// <summary>
        /// Changed after construction only through the scan offset setter.
        /// </summary>
        public double BeamSecondaryOffset { get; private set; }
        public bool IsScanOffsetEditable { get; }

        public double ScanOffset
        {
            get { return ScanOffsetRelativeToUniverse; }

            set { ScanOffsetRelativeToUniverse = value; }
        }

        /// <summary>
        /// Unbounded range.
        /// </summary>
        public double ScanOffsetMinimum => double.MinValue;
        public double ScanOffsetMaximum => double.MaxValue;

        public double IndexOffset => IndexOffsetRelativeToUniverse;

        protected BeamPositioningBase(IProbePositioning probePositioning,
                                            double secondaryOffset,
                                            double beamRefractedAngle,
                                            double beamSkewAngle,
                                            double refractedAngleResolution,
                                            double scanOffsetResolution,
                                            bool isScanOffsetEditable,
                                            ISetupChangedEventRaiser setupChangedEventRaiser)
        {
            // A null raiser is allowed and simply skips the setup-changed event.
            _probePositioning = probePositioning ?? throw new ArgumentNullException(nameof(probePositioning));
            _scanOffsetResolution = scanOffsetResolution;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            BeamSecondaryOffset = secondaryOffset;
            BeamRefractedAngle = beamRefractedAngle;
            BeamSkewAngle = beamSkewAngle;
            IsScanOffsetEditable = isScanOffsetEditable;
            RefractedAngleRelativeToProbe = GetRefractedAngleRelativeToProbe(beamRefractedAngle, beamSkewAngle, refractedAngleResolution);
        }

        public void SetScanOffsetResolution(double scanOffsetResolution)
        {
            _scanOffsetResolution = scanOffsetResolution;
            // Re-assigning the current value reapplies rounding under the new resolution, and
            // raises the events if the rounded value differs.
            ScanOffsetRelativeToUniverse = ScanOffsetRelativeToUniverse;
        }
        private double GetScanOffsetRelativeToUniverse()
        {
            var probeScanOffset = _probePositioning.ScanOffset.Value;
            var probeSkew = _probePositioning.Skew.Value;
            var beamScanOffset = BeamOffsetCalculator.GetBeamScanOffsetFromUniverse(probeScanOffset, probeSkew, BeamPrimaryOffset,
               BeamSecondaryOffset, IsScanOffsetEditable);

            return beamScanOffset;
        }

        private double GetIndexOffsetRelativeToUniverse()
        {
            var probeIndexOffset = _probePositioning.IndexOffset.Value;
            var probeSkew = _probePositioning.Skew.Value;
            var beamIndexOffset = BeamOffsetCalculator.GetBeamIndexOffsetFromUniverse(probeIndexOffset, probeSkew, BeamPrimaryOffset,
                BeamSecondaryOffset);

            return beamIndexOffset;
        }

        private double GetSkewRelativeToMechanical()
        {
            var probeSkew = _probePositioning.Skew.Value;
            var beamSkewRelativeToUniverse = BeamOffsetCalculator.GetBeamSkewRelativeToUniverse(BeamSkewAngle, probeSkew);

            return beamSkewRelativeToUniverse;
        }

        private static double GetRefractedAngleRelativeToProbe(double beamRefractedAngle, double beamSkewAngle,
            double refractedAngleResolution)
        {
            // Multiplier -1 for skews strictly between 90 and 270: skew 180 with 45 gives -45,
            // while skew 90 gives +45.
            int multiplier = beamSkewAngle.IsGreaterThan(90) && beamSkewAngle.IsSmallerThan(270) ? -1 : 1;
            return Rounding.RoundToResolutionLikeMXU42(beamRefractedAngle * multiplier, refractedAngleResolution);
        }

        private void SetScanOffsetRelativeToUniverse(double scanOffsetRelativeToUniverse)
        {
            double skew = _probePositioning.Skew.Value;
            // At other skews the secondary offset is left unchanged.
            if (skew.AreNotEqual(90) && skew.AreNotEqual(270))
            {
                return;
            }
            double probeScanOffset = _probePositioning.ScanOffset.Value;
            BeamSecondaryOffset = BeamOffsetCalculator.GetBeamSecondaryOffset(probeScanOffset, skew, BeamPrimaryOffset,
                scanOffsetRelativeToUniverse);
        }

        /// <summary>
        /// Lets derived classes raise RefractedAngleChanged, which this class never raises itself.
        /// </summary>
        protected void RaiseRefractedAngleChanged()
        {
            RefractedAngleChanged?.Invoke();
        }
    }
}
