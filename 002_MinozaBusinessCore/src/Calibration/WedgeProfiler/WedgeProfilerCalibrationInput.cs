/*
 * Holds the probe assembly, group configurator, envelope grabber, unit system, specimen, S-scan,
 * state machine and display flags a wedge profiler calibration needs, as one read-only object. The
 * constructor stores each argument as given, without null checks.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model;
using Minoza.Model.Display;
using Minoza.Model.Layout.Scans;

namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
	public sealed class WedgeProfilerCalibrationInput
	{
		public IPhasedArrayProbeAssembly ProbeAssembly { get; }

		public IWedgeProfilerGroupConfigurator GroupConfigurator { get; }

		public ICalibrationEnvelopeGrabber CalibrationEnvelopeGrabber { get; }

		public UnitSystem UnitSystem { get; }

		public ISpecimen Specimen { get; }

		public IFormationScan Sscan { get; }

		public IStateMachine StateMachine { get; }

		public IValueProperty<bool> ShowGates { get; }

		public IValueProperty<bool> ShowWeld { get; }

		/// <summary>
		/// Parameters map one to one onto the properties; envelopeGrabber fills
		/// CalibrationEnvelopeGrabber.
		/// </summary>
		public WedgeProfilerCalibrationInput(IPhasedArrayProbeAssembly probeAssembly,
			IWedgeProfilerGroupConfigurator groupConfigurator,
			ICalibrationEnvelopeGrabber envelopeGrabber,
			UnitSystem unitSystem,
			ISpecimen specimen,
			IFormationScan sscan,
			IStateMachine stateMachine,
			IValueProperty<bool> showGates,
			IValueProperty<bool> showWeld)
		{
			ProbeAssembly = probeAssembly;
			GroupConfigurator = groupConfigurator;
			CalibrationEnvelopeGrabber = envelopeGrabber;
			UnitSystem = unitSystem;
			Specimen = specimen;
			Sscan = sscan;
			StateMachine = stateMachine;
			ShowGates = showGates;
			ShowWeld = showWeld;
		}
	}
}
