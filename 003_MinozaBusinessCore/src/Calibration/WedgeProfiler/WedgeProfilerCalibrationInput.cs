/*
 * Bundles what a wedge profiler calibration works with into one object: the phased-array
 * connector, a group configurator, an envelope grabber, the unit system, the specimen, an S-scan,
 * the state machine and a gate-visibility flag. The sealed class does no work of its own. It only
 * hands these collaborators on together.
 */
using BaseUtil.Net.Data;
using BaseUtil.Net.Event;
using BaseUtil.Net.Geometry;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;

using Minoza.Model.Display;
using Minoza.Model.UltrasoundTechnology.Stream;

namespace Minoza.BusinessCore.Calibration.WedgeProfiler;

public sealed class WedgeProfilerCalibrationInput
{
    public IPhasedArrayConnector Connector { get; }

    public IWedgeProfilerGroupConfigurator GroupConfigurator { get; }

    public ICalibrationEnvelopeGrabber CalibrationEnvelopeGrabber { get; }

    public Minoza.Model.Display.UnitSystem UnitSystem { get; }

    public ISpecimen Specimen { get; }

    public Minoza.Model.Layout.Scans.IFormationScan Sscan { get; }

    public Minoza.Model.IStateMachine StateMachine { get; }

    /// <summary>
    /// Holds the property object itself rather than a snapshot of its value, so readers see later
    /// changes to gate visibility.
    /// </summary>
    public IValueProperty<bool> ShowGates { get; }

    /// <summary>
    /// Stores each argument unchanged and does not check for null. Every property is get-only, so
    /// this set of collaborators stays fixed for the life of the object.
    /// </summary>
    public WedgeProfilerCalibrationInput(
        IPhasedArrayConnector connector,
        IWedgeProfilerGroupConfigurator groupConfigurator,
        ICalibrationEnvelopeGrabber envelopeGrabber,
        Minoza.Model.Display.UnitSystem unitSystem,
        ISpecimen specimen,
        Minoza.Model.Layout.Scans.IFormationScan sscan,
        Minoza.Model.IStateMachine stateMachine,
        IValueProperty<bool> showGates)
    {
        this.Connector = connector;
        this.GroupConfigurator = groupConfigurator;
        this.CalibrationEnvelopeGrabber = envelopeGrabber;
        this.UnitSystem = unitSystem;
        this.Specimen = specimen;
        this.Sscan = sscan;
        this.StateMachine = stateMachine;
        this.ShowGates = showGates;
    }
}
