/*
 * Supplies a B-scan view with the current context and the ultrasound correction type. It also
 * gives the angle-corrected and sound-path positioning providers and the programmed A-scan window.
 * Beyond those it covers scan position, GPU destination, state machine, part geometry, specimen
 * and unit system. Unlike the A-scan configuration, its cursor factories return their results
 * directly rather than through Try methods.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.DataComponent;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    internal interface IBScanConfiguration : IScanConfiguration
    {
        IValueProperty<IContext> CurrentContext { get; }
        IChoiceProperty<UltrasoundCorrectionType> GroupUltrasoundCorrectionType { get; }
        IBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider { get; }
        /// <summary>
        /// Typed as a context gate positioning provider, not a beam formation provider like the
        /// line above.
        /// </summary>
        IContextGatePositioningProvider SoundPathBeamFormationPositioningProvider { get; }

        INumericProperty<double> ProgrammedAScanStart { get; }
        INumericProperty<double> ProgrammedAScanRange { get; }
        IValueProperty<double> PercentageMode { get; }
        IValueProperty<bool> ShowGates { get; }
        IValueProperty<bool> ZoomingModeStatus { get; }
        IInternalInspection Inspection { get; }
        IStateMachine StateMachine { get; }
        IPatchAxisContainer PatchAxisContainer { get; }
        IGpuDestination GpuDestination { get; }
        INumericProperty<double> ScanPosition { get; }
        IValueProperty<bool> ShowLegs { get; }
        IValueProperty<bool> ShowMultipleLegs { get; }
        IValueProperty<PartType> PartType { get; }
        IValueProperty<double> PlateThickness { get; }
        ISpecimen Specimen { get; }

        IReadOnlyValueProperty<UnitSystem> UnitSystem { get; }

        /// <summary>
        /// Returns the pair directly, and no failure result is declared.
        /// </summary>
        IPositionPairWithDelta CreateCursorPositionPair (AxisType axisType);

        IPositionAccessor CreateDataCursorPosition (AxisType axisType);
    }
}
