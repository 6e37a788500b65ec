/*
 * Replaces the current groups with a single phased-array group for profiling the wedge, and can
 * later put the saved setup back. The constructor reads the probe assembly and wedge velocity from
 * the current group, saves the full setup, removes every group and adds one linear group at zero
 * degrees. It then configures that group for validation when the wedge is already profiled, or for
 * calibration otherwise. Validation narrows the A-scan window around time zero and remembers the
 * previous range; calibration restores that range and zeroes beam delays. Both copy the saved
 * calibration state of the group that was current before.
 */
using System;
using System.Linq;
using System.Threading;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration.WedgeProfiler;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Probe;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using UltrasoundFoundation;
using UltrasoundFoundation.Unit;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
    using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
    using IDevice = Minoza.BusinessCore.IDevice;

    /// <summary>
    /// This class configures groups for all wedge specified. For now, only linear pa wedges
    /// are check.
    /// </summary>
    internal sealed class WedgeProfilerGroupConfigurator : IWedgeProfilerGroupConfigurator
    {
        /// <summary>
        /// Total width of the validation window as a distance in metres; half of it lies on each
        /// side of time zero.
        /// </summary>
        private const double AScanRangeInValidation = 0.010; //10mm

        private readonly IBusinessCore _businessCore;
        private readonly IDevice _businessDevice;
        private readonly IInternalGroups _internalModelGroupCollection;
        private readonly ISetupApplier _setupApplier;
        private readonly ProbeAssemblyIdentifier _probeAssemblyIdentifier;
        private readonly IInternalProbeAssembly _probeAssembly;
        private readonly double _wedgeVelocity;
        /// <summary>
        /// Built once in the constructor from the wedge velocity read there.
        /// </summary>
        private readonly IUnitConverter<double> _tenthOfNanoSecondToMeterConverter;

        private IInternalGroup _wedgeProfilerModelGroup;
        private Tool.Setup _setupBackup;
        /// <summary>
        /// Set on entering validation and cleared when calibration restores it, so a later switch
        /// to calibration leaves the range alone.
        /// </summary>
        private double? _aScanRangeBackupInTenthOfNs;
        public IPhasedArrayConventionalContextGroup WedgeProfilerGroup
        {
            get { return _wedgeProfilerModelGroup?.BusinessPhasedArrayConventionalGroup; }
        }
        public IInternalGroup WedgeProfilerModelGroup { get { return _wedgeProfilerModelGroup; } }

        public WedgeProfilerGroupConfigurator(IBusinessCore businessCore, IInternalGroups internalModelGroupCollection, ISetupApplier setupApplier)
        {
            _businessCore = businessCore ?? throw new ArgumentNullException(nameof(businessCore));
            // Always works with the first device.
            _businessDevice = _businessCore.Devices.Items[0];
            _internalModelGroupCollection = internalModelGroupCollection ?? throw new ArgumentNullException(nameof(internalModelGroupCollection));
            _setupApplier = setupApplier ?? throw new ArgumentNullException(nameof(setupApplier));
            // Read before the groups are removed, because the new group is built from this group's
            // probe assembly identifier and probe assembly.
            var currentGroup = internalModelGroupCollection.GetCurrentGroup();
            _probeAssemblyIdentifier = currentGroup.BusinessGroup.ProbeAssemblyIdentifier;
            _probeAssembly = currentGroup.InternalProbeAssembly;
            _wedgeVelocity = _probeAssembly.InternalPulser.PhasedArrayBusinessProbe.Wedge.Velocity;
            _tenthOfNanoSecondToMeterConverter = CreateTenthOfNanoSecondToMeterConverter(_wedgeVelocity);
            // Order matters: the setup is saved before removal so RestoreGroups and the
            // calibration-state copy can still read the old groups. The group is created before it
            // is configured, because both configure methods use _wedgeProfilerModelGroup.
            BackupGroups();
            RemoveAllGroups();
            CreateWedgeProfilerGroup();
            InitializeWedgeProfilerCalibration();
        }
        
        private void CreateWedgeProfilerGroup()
        {
            _internalModelGroupCollection.Add(_probeAssemblyIdentifier,
                _probeAssembly, Technology.PhasedArrayUltrasound, Technology.PhasedArrayUltrasound);
            // Takes the current group as the one just added.
            _wedgeProfilerModelGroup = _internalModelGroupCollection.GetCurrentGroup();
            _wedgeProfilerModelGroup.TotalGain.Value = 28;
            _wedgeProfilerModelGroup.UserName.Value = "WedgeProfiler_UnconfiguredGroup";
            
        }

        private void InitializeWedgeProfilerCalibration()
        {
            // All settings are applied inside the pipeline's stop/start scope; the configure
            // methods open their own nested scope inside this one.
            using (_businessCore.DataPipeline.GetScopeStopStarter())
            {
                ConfigureLinearFormation();
                var singleWedge = _probeAssembly.InternalPulser.PhasedArrayBusinessProbe.Wedge as IPhasedArraySingleWedge;
                // A wedge that is not a single wedge, or is not profiled, goes to calibration;
                // only a profiled single wedge goes to validation.
                if (singleWedge?.IsProfiled == true)
                {
                    ConfigureWedgeProfilerGroupForValidation();
                }
                else
                {
                    ConfigureWedgeProfilerGroupForCalibration();
                }
            }
        }

        public void ConfigureWedgeProfilerGroupForCalibration()
        {
            using (_businessCore.DataPipeline.GetScopeStopStarter())
            {
                _wedgeProfilerModelGroup.UserName.Value = "WedgeProfiler_CalibrationGroup";
                // The range is restored only when returning from validation, starting at 0 with
                // the default scale factor; a fresh group keeps its window.
                if(_aScanRangeBackupInTenthOfNs != null)
                {
                    _wedgeProfilerModelGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.SetDefaultComplianceScaleFactor();
                    _wedgeProfilerModelGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.SetInTime(
                        0, _aScanRangeBackupInTenthOfNs.Value, _wedgeProfilerModelGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.ScaleFactor);
                    _aScanRangeBackupInTenthOfNs = null;
                }
                // Beam delays are zeroed on every entry to calibration, including the first one
                // from the constructor.
                _wedgeProfilerModelGroup.BusinessPhasedArrayConventionalGroup.ZeroAllBeamDelays();
                ApplyCalibrationStateBackupToWedgeProfilerGroup();
            }
        }

        public void ConfigureWedgeProfilerGroupForValidation()
        {
            // The range is saved before the window is narrowed, so calibration can put it back
            // later.
            _aScanRangeBackupInTenthOfNs = _wedgeProfilerModelGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.RangeInTime.Value;
            using (_businessCore.DataPipeline.GetScopeStopStarter())
            {
                _wedgeProfilerModelGroup.UserName.Value = "WedgeProfiler_ValidationGroup";
                AdjustAScanRangeAroundWedgeInterface();
                ApplyCalibrationStateBackupToWedgeProfilerGroup();
            }
        }

        private void RemoveAllGroups()
        {
            _internalModelGroupCollection.RemoveAllGroups();
        }

        private void BackupGroups()
        {
            _setupBackup = _setupApplier.ExtractFullSetup();
        }

        public void RestoreGroups(bool configureProbe)
        {
            IPhasedArrayProbe probeToReset = null;
            // The pulser configured before the setup is reapplied is read first so it can be given
            // back afterwards.
            if (_businessDevice.TryGetProbeAssembly(_probeAssemblyIdentifier, out IPhasedArrayProbeAssembly phasedArrayProbeAssembly))
            {
                probeToReset = phasedArrayProbeAssembly.ConfiguredProbePulser.Value;
            }
            
            _setupApplier.ApplySetup(_setupBackup);

            // Done only when asked and when the probe assembly was found.
            if (configureProbe && phasedArrayProbeAssembly != null)
            {
                phasedArrayProbeAssembly.ConfigurePulserOnly(probeToReset);
            }
        }

        public void ClearDataAndWait()
        {
            using (var waitHandle = new ManualResetEvent(false))
            {
                InternalClearDataAndWait(waitHandle);
            }
        }

        private void InternalClearDataAndWait(EventWaitHandle waitHandle)
        {
            // Reset before subscribing, so the wait cannot be released by an earlier signal.
            waitHandle.Reset();

            void DataPipelineOnStatusChanged(Minoza.BusinessCore.Pipeline.IDataPipeline dataPipeline)
            {
                // Only the Deactivated status releases the wait; other status changes are ignored.
                if (dataPipeline.Status != Minoza.BusinessCore.Pipeline.PipelineStatus.Deactivated)
                {
                    return;
                }
                waitHandle.Set();
            }

            try
            {
                // Subscribing before ClearData means a Deactivated status raised during the call
                // is not missed. WaitOne has no timeout, so this blocks until that status arrives,
                // and the handler is removed even if ClearData throws.
                _businessCore.DataPipeline.StatusChanged += DataPipelineOnStatusChanged;
                _businessCore.DataPipeline.ClearData();
                waitHandle.WaitOne();
            }
            finally
            {
                _businessCore.DataPipeline.StatusChanged -= DataPipelineOnStatusChanged;
            }
        }

        public void ApplyCalibrationStateBackupToWedgeProfilerGroup()
        {
            // Finds, in the first device's saved business setup, the group whose ID equals the
            // saved current group ID. It returns without change if there is no backup, no business
            // setup or no match.
            var calibrationStateSetup = _setupBackup?.Business?.DeviceSetups[0].ContextGroupSetups
                .FirstOrDefault(g => g.ID == _setupBackup.Model.DeviceSetups[0].GroupSetups?.CurrentGroupID)?.CalibrationState;
            if (calibrationStateSetup == null)
            {
                return;
            }
            _wedgeProfilerModelGroup.BusinessGroup.CalibrationState.ApplySetup(calibrationStateSetup);
        }
        public void UpdateSpecimenRadius(double radius)
        {
            // The radius is set on a clone, which then replaces the specimen value; part types
            // other than pipe, curved plate and bar are assigned back unchanged.
            var specimen = _businessCore.Specimen.Value.Clone();
            var specimenType = specimen.PartType.Value;
            switch (specimenType)
            {
                case Specimen.PartType.CurvedPlate:
                case Specimen.PartType.Pipe:
                    specimen.Pipe.OuterRadius.Value = radius;
                    break;
                case Specimen.PartType.Bar:
                    specimen.Bar.Radius.Value = radius;
                    break;
            }

            _businessCore.Specimen.Value = specimen;
        }

        private void ConfigureLinearFormation()
        {
            // The formation is linear at 0 degrees with a step and aperture of one element, and
            // the group velocity is the wedge velocity.
            _wedgeProfilerModelGroup.FormationSettings.Type.Value = FormationType.Linear;
            _wedgeProfilerModelGroup.BusinessPhasedArrayConventionalGroup.Velocity.TotalVelocity.Value = _wedgeVelocity;
            var linearFormation = _wedgeProfilerModelGroup.FormationSettings.Linear.Value;
            linearFormation.BeamRefractedAngle.Value = 0.0;
            linearFormation.ElementStep.Value = 1;
            linearFormation.ElementAperture.Value = 1;
        }

        private void AdjustAScanRangeAroundWedgeInterface()
        {
            // Half of the 10 mm window is converted to time at the wedge velocity, and the window
            // spans that amount on each side of time zero. Its start is raised to the minimum the
            // window allows if it would fall below it.
            // The converter works in millimetres and microseconds, so the metre value is scaled to
            // millimetres and the result is scaled to tenths of nanoseconds.
            long negativeTimeRangeToCapturedFirstTimeEcho =
                (long)(_tenthOfNanoSecondToMeterConverter.ConvertBack(AScanRangeInValidation / 2 * 1000) * 10000);
            // If ConvertBack returns 4 µs for 5 mm, the half range is 40000 tenths of ns, the
            // range 80000 and the start -40000, unless the window's minimum start is higher.
            long timeRangeToCapture = 2 * negativeTimeRangeToCapturedFirstTimeEcho;
            double startOfAQuisition = Math.Max(
                _wedgeProfilerModelGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.StartInTime.Minimum,
                -negativeTimeRangeToCapturedFirstTimeEcho);
            _wedgeProfilerModelGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.SetInTime(startOfAQuisition,
                timeRangeToCapture, _wedgeProfilerModelGroup.BusinessPhasedArrayConventionalGroup.AScanWindow.ScaleFactor);
        }

        private static UltrasoundUnitConverter<double> CreateTenthOfNanoSecondToMeterConverter(double wedgeVelocity)
        {
            // Angle correction is off on both sides and the angle is 0, so only the velocity and
            // the path settings affect the conversion.
            return new UltrasoundUnitConverter<double>(UnitType.Microsecond, PathCorrectionType.Full, AngleCorrectionType.None,
                UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.None,
                wedgeVelocity, UnitType.MeterPerSecond,
                0, UnitType.Degree);
        }
    }
}
