/*
 * Gathers the settings a calibration view needs for A-scan, total focusing end, sectorial and
 * envelope scans into one object. Most properties hand back the property objects of the group read
 * from the group selector at construction, of the display settings or of the context selector, so
 * they are not copies. Other members are fixed constructor arguments or constant values. Because
 * the group is read only once, later selection changes in GroupSelector do not change TargetGroup
 * or the properties taken from it. Cursor pairs are never created, and data cursors come from the
 * optional cursor positions for the target group.
 */
#nullable enable

#region Dependencies

using System.Collections.Generic;
using FoundationCLI.Geometry3D;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Data;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.DataComponent;

#endregion

namespace Minoza.Model.Layout.Scans
{
	/// <summary>
	/// Ultrasonic settings for calibration scan
	/// </summary>
	internal class CalibrationScanConfiguration : IAScanConfiguration, ITotalFocusingMethodEndScanConfiguration, ISectorialScanConfiguration, IEnvelopeScanConfiguration
	{
		/// <summary>
		/// Supplies both the current firing context and the context list that CurrentFiringContext
		/// and CurrentContext expose.
		/// </summary>
		private readonly IContextSelector _calibrationContextSelector;
		/// <summary>
		/// Group cast from the selector's value once in the constructor. TargetGroup and every
		/// group-derived property (A-scan range and start, correction type, reference amplitude,
		/// computation zone) read from it, so they do not follow later changes of GroupSelector.
		/// </summary>
		private readonly IInternalGroup _currentGroupValue;
		/// <summary>
		/// Show flags, grid settings, unit system and percentage mode are forwarded from here
		/// rather than stored separately.
		/// </summary>
		private readonly IDisplaySettings _displaySettings;
		/// <summary>
		/// May be null. In that case no data cursor accessor can be created, and CursorPositions
		/// yields null through the null-forgiving operator.
		/// </summary>
		private readonly ICursorPositions? _cursorPositions;

		/// <inheritdoc />
		public bool IsGateDisplayedOnDataCursor { get; }

		/// <inheritdoc />
		public bool IsTimeCorrectedGainSynchronizedOnICrossing { get; }

		/// <inheritdoc />
		public IReadOnlyValueProperty<IContext?> CurrentFiringContext => _calibrationContextSelector.CurrentFiringContext;

		/// <summary>
		/// Settable group property
		/// </summary>
		public IChoiceProperty<IGroup> GroupSelector { get; }

		/// <inheritdoc />
		public IInternalGroup TargetGroup => _currentGroupValue;

		/// <inheritdoc />
		public IChoiceProperty<UltrasoundCorrectionType> GroupUltrasoundCorrectionType => _currentGroupValue.FormationSettings.UltrasoundFormation.Value.AScanWindow.UltrasoundCorrectionType;

		/// <inheritdoc />
		public IBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider => _currentGroupValue.FormationSettings.UltrasoundFormation.Value.AngleCorrectedBeamFormationPositioningProvider;

		/// <inheritdoc />
		public IAngleCorrectedBeamFormationPositioningProvider? BusinessAngleCorrectedBeamFormationPositioningProvider => _currentGroupValue.BusinessPhasedArrayConventionalGroup?.AngleCorrectedBeamFormationPositioningProvider;

		/// <inheritdoc />
		public INumericProperty<double> ProgrammedAScanRange => _currentGroupValue.ProgrammedAScanRange;
		/// <inheritdoc />
		public INumericProperty<double> ProgrammedAScanStart => _currentGroupValue.ProgrammedAScanStart;

		/// <inheritdoc />
		public INumericProperty<double> AScanStart => _currentGroupValue.AScanStart;

		/// <inheritdoc />
		public INumericProperty<double> AScanRange => _currentGroupValue.AScanRange;

		/// <inheritdoc />
		public IValueProperty<double> PercentageMode => _displaySettings.PercentageMode;

		/// <inheritdoc />
		public IValueProperty<IContext?> CurrentContext => _calibrationContextSelector.Contexts;

		/// <inheritdoc />
		public IObservableReadOnlyDictionary<uint, IFormationVisualization> FormationVisualization { get; }

		/// <inheritdoc />
		public INumericProperty<double> ReferenceAmplitude => _currentGroupValue.AmplitudeSettings.ReferenceAmplitude;

		/// <summary>
		/// Gain when the reference amplitude should be detected
		/// </summary>
		public INumericProperty<double>? ReferenceAmplitudeTolerance { get; }

		/// <inheritdoc />
		public IReadOnlyList<INumericProperty<double>> EchoPositions { get; }

		/// <inheritdoc />
		public IPalettes Palettes { get; }

		/// <inheritdoc />
		public bool ShowAxisTicks { get; }

		/// <inheritdoc />
		public ITransformableWeldSolid WeldSolid { get; }

		/// <inheritdoc />
		public ICustomWeldOverlay CustomWeldOverlay { get; }

		/// <inheritdoc />
		public IValueProperty<bool> ShowWeld => _displaySettings.ShowWeld;

		/// <inheritdoc />
		public IValueProperty<bool> ShowLegs => _displaySettings.ShowLegs;

		/// <inheritdoc />
		public IValueProperty<bool> ShowMultipleLegs => _displaySettings.ShowMultipleLegs;

		/// <inheritdoc />
		public IValueProperty<bool> ShowCenterLine => _displaySettings.ShowCenterLine;

		/// <inheritdoc />
		public IValueProperty<bool> ShowCursors => _displaySettings.ShowCursor;

		/// <inheritdoc />
		public IValueProperty<bool> ShowCursorValues => _displaySettings.ShowCursorValues;

		/// <inheritdoc />
		public IValueProperty<PartType>? PartType => TcgSection == null ? null : Specimen?.PartType;

		/// <inheritdoc />
		public IValueProperty<double>? PlateThickness => TcgSection == null ? null : Specimen?.Plate.Thickness;

		/// <inheritdoc />
		public IValueProperty<bool> ShowGrid => _displaySettings.ShowAscanGrid;

		/// <inheritdoc />
		public IValueProperty<bool> ShowEnvelope { get; } = Tool.PropertiesUtils.CreateSimpleValueProperty(true);

		/// <inheritdoc />
		public IValueProperty<AscanGridColorType> GridColor => _displaySettings.AscanGridColor;

		/// <inheritdoc />
		public INumericProperty<int> AmplitudeCellQuantity => _displaySettings.AscanGridAmplitudeCellQuantity;

		/// <inheritdoc />
		public INumericProperty<int> UltrasoundCellQuantity => _displaySettings.AscanGridUltrasoundCellQuantity;

		/// <inheritdoc />
		public IValueProperty<bool> ShowGates => _displaySettings.ShowGates;

		/// <inheritdoc />
		public IPalettesState? PalettesState => null;

		/// <inheritdoc />
		public ISpecimen? Specimen => InternalSpecimen;

		/// <inheritdoc />
		public IPatchAxisContainer? PatchAxisContainer { get; }

		/// <inheritdoc />
		public IGpuDestination GpuDestination => GpuLayoutSource.GpuDestination;

		/// <inheritdoc />
		public ICursorPositions CursorPositions => _cursorPositions!;

		/// <inheritdoc />
		public IStateMachine? StateMachine => null;

		/// <summary>
		/// Source for weld effect in gates
		/// </summary>
		public IInternalSpecimen? InternalSpecimen { get; }

		/// <summary>
		/// ComputationZone
		/// </summary>
		public IComputationZone ComputationZone => _currentGroupValue.FormationSettings.TotalFocusingMethod.Value.ComputationZone;

		/// <inheritdoc />
		public INumericProperty<int> VolumetricCellQuantity => _displaySettings.AscanGridAmplitudeCellQuantity;

		/// <inheritdoc />
		public INumericProperty<double> EchoTolerance => null;

		/// <summary>
		/// First angle
		/// </summary>
		public INumericProperty<double>? FirstAngle { get; }

		/// <summary>
		/// Last angle
		/// </summary>
		public INumericProperty<double>? LastAngle { get; }

		/// <summary>
		/// Fixed to the calibration state, whatever the constructor arguments.
		/// </summary>
		public State CurrentState => State.Calibration;

		public IReadOnlyValueProperty<UnitSystem> UnitSystem => _displaySettings.UnitSystem;

		/// <summary>
		/// Also gates PartType and PlateThickness: while it is null both return null, even when a
		/// specimen is present.
		/// </summary>
		public ITcgSection? TcgSection { get; }

		/// <summary>
		/// The optional arguments default to a configuration without automatic TCG, angle limits,
		/// reference amplitude tolerance or TCG section.
		/// </summary>
		public CalibrationScanConfiguration(IContextSelector calibrationContextSelector,
			IChoiceProperty<IGroup> groupSelector,
			IReadOnlyList<INumericProperty<double>> echoPositions,
			IDisplaySettings displaySettings,
			ICursorPositions? cursorPositions,
			bool showGateTicks,
			IPalettes palettes,
			EmptyCyclePublisher emptyCyclePublisher,
			IInternalSpecimen? specimen,
			bool isGateDisplayedOnDataCursor = false,
			bool isTcgSynchroWithGateI = false,
			INumericProperty<double>? referenceAmplitudeTolerance = null,
			INumericProperty<double>? firstAngle = null,
			INumericProperty<double>? lastAngle = null,
			bool isAutoTcg = false,
			ITcgSection? tcgSection = null)
		{
			// Required arguments are checked before any field is assigned; cursorPositions and
			// specimen are nullable and not checked.
			groupSelector.ThrowIfNull();
			echoPositions.ThrowIfNull();
			displaySettings.ThrowIfNull();
			palettes.ThrowIfNull();
			emptyCyclePublisher.ThrowIfNull();

			_calibrationContextSelector = calibrationContextSelector;
			// The cast throws InvalidCastException if the selected group does not implement
			// IInternalGroup.
			_currentGroupValue = (IInternalGroup)groupSelector.Value;

			InternalSpecimen = specimen;

			GroupSelector = groupSelector;
			EchoPositions = echoPositions;

			ShowAxisTicks = showGateTicks;
			_displaySettings = displaySettings;
			_cursorPositions = cursorPositions;
			Palettes = palettes;

			EmptyCyclePublisher = emptyCyclePublisher;

			IsGateDisplayedOnDataCursor = isGateDisplayedOnDataCursor;
			IsTimeCorrectedGainSynchronizedOnICrossing = isTcgSynchroWithGateI;

			ReferenceAmplitudeTolerance = referenceAmplitudeTolerance;

			// Starts empty, and nothing in this class adds entries to it.
			FormationVisualization = new ObservableDictionary<uint, IFormationVisualization>();

			FirstAngle = firstAngle;
			LastAngle = lastAngle;

			// Weld solid and overlay are taken from the specimen only for automatic TCG with a
			// specimen; otherwise both keep their default null.
			if (isAutoTcg && specimen != null)
			{
				WeldSolid = specimen.WeldGeometry;
				CustomWeldOverlay = specimen.CustomWeldOverlay;
			}
			// Records the flag even when no specimen was given, so IsTCG can be true while
			// WeldSolid is null.
			IsTCG = isAutoTcg;
			TcgSection = tcgSection;
		}

		/// <summary>
		/// Always reports failure with a null pair, so CreateCursorPositionPair always returns null
		/// in this configuration.
		/// </summary>
		public bool TryCreateCursorPositionPair(AxisType axisType, out IPositionPairWithDelta? positionPair)
		{
			positionPair = null;
			return false;
		}

		/// <inheritdoc />
		public bool TryCreateDataCursorPosition(AxisType axisType, out IPositionAccessor? positionAccessor)
		{
			// The accessor is keyed by axis and the target group's ID. It is null when no cursor
			// positions were supplied or when the creation returns null.
			positionAccessor = _cursorPositions?.CreateDataAccessor(axisType, TargetGroup.ID);
			return positionAccessor is not null;
		}


		/// <inheritdoc />
		public IPositionPairWithDelta? CreateCursorPositionPair(AxisType axisType)
		{
			// The boolean result is ignored because the out value alone tells whether a pair
			// exists.
			TryCreateCursorPositionPair(axisType, out IPositionPairWithDelta? positionPair);
			return positionPair;
		}

		/// <inheritdoc />
		public IPositionAccessor? CreateDataCursorPosition(AxisType axisType)
		{
			// Same pattern: null signals that no data cursor accessor is available.
			TryCreateDataCursorPosition(axisType, out IPositionAccessor? positionAccessor);
			return positionAccessor;
		}
		public EmptyCyclePublisher EmptyCyclePublisher { get; }

		public IInternalInspection? Inspection => null;

		/// <summary>
		/// Is TCG
		/// </summary>
		public bool IsTCG { get; }

		/// <summary>
		/// A separate property starting at false, not tied to the display settings.
		/// </summary>
		public IValueProperty<bool> ZoomingModeStatus { get; } = Tool.PropertiesUtils.CreateSimpleValueProperty(false);
	}
}
