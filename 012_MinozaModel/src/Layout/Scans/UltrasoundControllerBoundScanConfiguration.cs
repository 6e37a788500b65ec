/*
 * Presents one ultrasound controller and one of its groups as a single configuration object that
 * serves every scan kind the class implements. Most members read through the controller, its
 * display settings, specimen or target group on each access. Palettes, weld solid, custom weld
 * overlay and the patch axis container are captured once in the constructor. The device used is
 * the first in the controller's list, and the group is fixed at construction. Cursor accessors are
 * created on demand for an axis type and are keyed by the target group ID.
 */
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Mechanical;
using Minoza.DataComponent;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Data;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;
using System.Collections.Generic;
using Minoza.BusinessCore;
using UltrasoundCorrectionType = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;
using IContext = Minoza.Model.UltrasoundTechnology.IContext;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Features that do not apply to this configuration get fixed answers: null for the angle,
    /// tolerance and TCG members, false for IsTCG and gate display on the data cursor, true for
    /// axis ticks, and an empty echo position list.
    /// </summary>
    internal class UltrasoundControllerBoundScanConfiguration : IAScanConfiguration, IScanConfiguration, IEnvelopeScanConfiguration,
        ISectorialScanConfiguration, ICScanConfiguration, ITotalFocusingMethodEndScanConfiguration,
        ITotalFocusingMethodScrollingScanConfiguration, IBScanConfiguration, ITFMAscanConfiguration
    {
        /// <summary>
        /// Backs most properties; the device and group fields below are both taken from it in the
        /// constructor.
        /// </summary>
        private readonly IInternalUltrasoundController _ultrasoundController;
        private readonly IInternalDevice _device; 
        /// <summary>
        /// Group whose A-scan window, amplitude, formation and palette settings are exposed; it is
        /// readonly, so a later change of the device's group selection does not retarget this
        /// configuration.
        /// </summary>
        private readonly IInternalGroup _targetGroup;

        public IInternalInspection Inspection => _ultrasoundController.InternalInspection;

        public IStateMachine StateMachine => _ultrasoundController.StateMachine;

        public INumericProperty<double> ProgrammedAScanStart => _targetGroup.ProgrammedAScanStart;

        public INumericProperty<double> ProgrammedAScanRange => _targetGroup.ProgrammedAScanRange;

        public INumericProperty<double> AScanStart => _targetGroup.AScanStart;

        public INumericProperty<double> AScanRange => _targetGroup.AScanRange;

        public IValueProperty<double> PercentageMode => _ultrasoundController.DisplaySettings.PercentageMode;

        public IValueProperty<bool> ShowEnvelope => _ultrasoundController.DisplaySettings.ShowEnvelope;

        public IValueProperty<bool> IsCScanReversed => _ultrasoundController.DisplaySettings.IsCScanReversed;

        public IValueProperty<bool> ZoomingModeStatus => _ultrasoundController.DisplaySettings.ZoomingMode;

        public INumericProperty<double> FirstAngle => null;

        public INumericProperty<double> LastAngle => null;

        public INumericProperty<double> ReferenceAmplitude => _targetGroup.AmplitudeSettings.ReferenceAmplitude;

        public INumericProperty<double> ReferenceAmplitudeTolerance => null;

        public INumericProperty<double> EchoTolerance => null;

        /// <summary>
        /// Created once per instance and never added to within this class, so consumers see zero
        /// echo positions.
        /// </summary>
        public IReadOnlyList<INumericProperty<double>> EchoPositions { get; } = new List<INumericProperty<double>>();

        /// <summary>
        /// Both context members read the selector from the current Contexts value on every access,
        /// so a replaced value is seen on the next read.
        /// </summary>
        public IValueProperty<IContext> CurrentContext => _targetGroup.FormationSettings.Contexts.Value.ContextSelector.Contexts;

        public IReadOnlyValueProperty<IContext> CurrentFiringContext => _targetGroup.FormationSettings.Contexts.Value.ContextSelector.CurrentFiringContext;

        /// <summary>
        /// Unlike TargetGroup, this is the device's live selection, which can differ from the group
        /// this configuration was built for.
        /// </summary>
        public IChoiceProperty<IGroup> GroupSelector => _device.Groups.CurrentSelection;

        public IInternalGroup TargetGroup => _targetGroup;

        public IChoiceProperty<UltrasoundCorrectionType> GroupUltrasoundCorrectionType => _targetGroup.FormationSettings.UltrasoundFormation.Value.AScanWindow.UltrasoundCorrectionType;

        /// <summary>
        /// The null-conditional makes this provider and the next one null when the group has no
        /// FormationSettings.
        /// </summary>
        public IBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider => _targetGroup.FormationSettings?.UltrasoundFormation.Value.AngleCorrectedBeamFormationPositioningProvider;

        public IContextGatePositioningProvider SoundPathBeamFormationPositioningProvider => _targetGroup.FormationSettings?.UltrasoundFormation.Value.SoundPathBeamFormationPositioningProvider;

        /// <summary>
        /// The as cast gives null when the group's business object does not implement
        /// Model.Data.IFormationPositionsProvider, and the provider lookup is then skipped.
        /// </summary>
        public IAngleCorrectedBeamFormationPositioningProvider BusinessAngleCorrectedBeamFormationPositioningProvider => (_targetGroup.BusinessPhasedArrayConventionalGroup as Model.Data.IFormationPositionsProvider)?.AngleCorrectedBeamFormationPositioningProvider;

        /// <summary>
        /// Null when FormationSettings is null or when the TFM setting holds no value.
        /// </summary>
        public IComputationZone ComputationZone => _targetGroup.FormationSettings?.TotalFocusingMethod.Value?.ComputationZone;

        public IPalettes Palettes { get; }

        public bool ShowAxisTicks => true;

        public ITransformableWeldSolid WeldSolid { get; }

        public ICustomWeldOverlay CustomWeldOverlay { get; }

        public IValueProperty<bool> ShowWeld => _ultrasoundController.DisplaySettings.ShowWeld;

        public IValueProperty<bool> ShowLegs => _ultrasoundController.DisplaySettings.ShowLegs;

        public IValueProperty<bool> ShowMultipleLegs => _ultrasoundController.DisplaySettings.ShowMultipleLegs;

        public IValueProperty<bool> ShowCenterLine => _ultrasoundController.DisplaySettings.ShowCenterLine;

        public IValueProperty<bool> ShowCursors => _ultrasoundController.DisplaySettings.ShowCursor;

        public IValueProperty<bool> ShowCursorValues => _ultrasoundController.DisplaySettings.ShowCursorValues;

        public IValueProperty<PartType> PartType => _ultrasoundController.Specimen.PartType;

        public IValueProperty<double> PlateThickness => _ultrasoundController.Specimen.Plate.Thickness;
        public ISpecimen Specimen => _ultrasoundController.Specimen;
        public IInternalSpecimen InternalSpecimen => _ultrasoundController.InternalSpecimen;

        public IValueProperty<bool> ShowGrid => _ultrasoundController.DisplaySettings.ShowAscanGrid;

        public IValueProperty<AscanGridColorType> GridColor => _ultrasoundController.DisplaySettings.AscanGridColor;

        public INumericProperty<int> AmplitudeCellQuantity => _ultrasoundController.DisplaySettings.AscanGridAmplitudeCellQuantity;

        public INumericProperty<int> UltrasoundCellQuantity => _ultrasoundController.DisplaySettings.AscanGridUltrasoundCellQuantity;

        /// <summary>
        /// The volumetric grid reuses the ultrasound cell count, so both grids share one setting.
        /// </summary>
        public INumericProperty<int> VolumetricCellQuantity => UltrasoundCellQuantity;

        public IValueProperty<bool> ShowGates => _ultrasoundController.DisplaySettings.ShowGates;

        public IPalettesState PalettesState => _targetGroup.PalettesState;

        public EmptyCyclePublisher EmptyCyclePublisher => _ultrasoundController.EmptyCyclePublisher;

        public bool IsGateDisplayedOnDataCursor => false;

        public IPatchAxisContainer PatchAxisContainer { get; }

        /// <summary>
        /// Read from the public Devices list on each access, while _device comes from
        /// InternalDevices; both use index 0.
        /// </summary>
        public ICursorPositions CursorPositions => _ultrasoundController.Devices.Items[0].CursorPositions;

        public IGpuDestination GpuDestination => _ultrasoundController.GpuDestination;

        /// <summary>
        /// Null when the controller has no Inspection; the same holds for ScanPosition below.
        /// </summary>
        public INumericProperty<double> IndexPosition => _ultrasoundController.Inspection?.IndexPosition;

        public INumericProperty<double> ScanPosition => _ultrasoundController.Inspection?.ScanPosition;

        /// <summary>
        /// Reads the state machine on each access, so it gives the current state rather than the
        /// state at construction.
        /// </summary>
        public State CurrentState => StateMachine.CurrentState;

        public IReadOnlyValueProperty<UnitSystem> UnitSystem => _ultrasoundController.DisplaySettings.UnitSystem;

        public ITcgSection TcgSection => null;

        public bool IsTCG => false;

        public IEncoding Encoding => _ultrasoundController.InternalInspection.Encoding;

        public IDataArea DataArea => _ultrasoundController.InternalInspection.DataArea;

        /// <summary>
        /// The patch axis container is checked before any field is set. A groupId looks that group
        /// up on the first device and throws InvalidOperationException when it is not found.
        /// Without a groupId, the device's currently selected group is used. Either way, a group
        /// that is not an IInternalGroup makes the cast throw InvalidCastException.
        /// </summary>
        public UltrasoundControllerBoundScanConfiguration(
            IInternalUltrasoundController ultrasoundController,
            IPatchAxisContainer patchAxisContainer,
            uint? groupId)
        {
            patchAxisContainer.ThrowIfNull(nameof(patchAxisContainer));

            _ultrasoundController = ultrasoundController;
            // Only the first device is used, both here and in the cursor methods.
            _device = _ultrasoundController.InternalDevices.InternalItems[0];
            PatchAxisContainer = patchAxisContainer;

            if (groupId.HasValue)
            {
                if (!_device.Groups.TryGetById(groupId.Value, out var group))
                {
                    throw new InvalidOperationException($"Group id {groupId} not found.");
                }

                _targetGroup = (IInternalGroup)group;
            }
            else
            {
                _targetGroup = (IInternalGroup)_device.Groups.CurrentSelection.Value;
            }

            // These three are stored now, so if the controller or specimen later replaces them,
            // this configuration keeps the old objects; the other members read through on each
            // access.
            Palettes = _ultrasoundController.Palettes;
            WeldSolid = ultrasoundController.Specimen.WeldGeometry;
            CustomWeldOverlay = ultrasoundController.Specimen.CustomWeldOverlay;
        }

        /// <summary>
        /// Asks the first device's cursor positions for a pair accessor on axisType, scoped to the
        /// target group's ID; as written it returns true on every call.
        /// </summary>
        public bool TryCreateCursorPositionPair(AxisType axisType, out IPositionPairWithDelta positionPair)
        {
            var cuersorPositions = _ultrasoundController.Devices.Items[0].CursorPositions;

            positionPair = cuersorPositions.CreateAccessorPair(
                axisType,
                _targetGroup.ID);

            return true;
        }

        /// <summary>
        /// Throwing wrapper over the Try method for callers that need a pair; the message names the
        /// axis type.
        /// </summary>
        public IPositionPairWithDelta CreateCursorPositionPair(AxisType axisType)
        {
            if (!TryCreateCursorPositionPair(axisType, out var positionPair))
            {
                throw new InvalidOperationException($"Cannot get cursor positions for {axisType} axis.");
            }

            return positionPair;
        }

        /// <summary>
        /// Same pattern as the pair method, but creates a single data-cursor accessor on the axis,
        /// keyed by the target group ID and reporting success on every call.
        /// </summary>
        public bool TryCreateDataCursorPosition(AxisType axisType, out IPositionAccessor positionAccessor)
        {
            var cuersorPositions = _ultrasoundController.Devices.Items[0].CursorPositions;

            positionAccessor = cuersorPositions.CreateDataAccessor(
                axisType,
                _targetGroup.ID);

            return true;
        }

        public IPositionAccessor CreateDataCursorPosition(AxisType axisType)
        {
            if (!TryCreateDataCursorPosition(axisType, out var positionAccessor))
            {
                throw new InvalidOperationException($"Cannot get data cursor position for {axisType} axis.");
            }

            return positionAccessor;
        }
    }
}
