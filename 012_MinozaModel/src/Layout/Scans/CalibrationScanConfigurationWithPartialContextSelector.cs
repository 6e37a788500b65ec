/*
 * Describes a calibration scan of one group as an A-scan, sectorial and envelope scan
 * configuration, with calibration contexts shown either all at once or one section at a time. The
 * constructor captures the group selected at that moment. It wraps that group's formation contexts
 * in a TrackingContextSelector bound to the business pipeline configurator and the group ID. Most
 * other properties then read through the captured group or the display settings. CurrentContext is
 * recomputed on every read, so toggling the selection's all-contexts flag changes which context
 * choice consumers see. Cursors, inspection, part type, palette state and state machine are fixed
 * to false or null.
 */
#nullable enable

using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Data;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.DataComponent;

namespace Minoza.Model.Layout.Scans
{
	internal class CalibrationScanConfigurationWithPartialContextSelector
		: IAScanConfiguration, ISectorialScanConfiguration, IEnvelopeScanConfiguration
	{
		/// <summary>
		/// Supplies the all-contexts flag and one context choice per section; _sectionIndex picks
		/// the section this instance shows.
		/// </summary>
		private readonly ICalibrationContextSelection _partialContextSelector;
		private readonly IContextSelector _calibrationContextSelector;
		/// <summary>
		/// Captured from GroupSelector.Value in the constructor, so group-derived properties keep
		/// reading this group even if the selector later holds another.
		/// </summary>
		private readonly IInternalGroup _currentGroupValue;
		private readonly IDisplaySettings _displaySettings;
		private readonly int _sectionIndex;

		/// <summary>
		/// Comes from the tracking selector built in the constructor, not from the per-section
		/// selection.
		/// </summary>
		public IReadOnlyValueProperty<IContext> CurrentFiringContext => _calibrationContextSelector.CurrentFiringContext;
		public IChoiceProperty<IGroup> GroupSelector { get; }
		public IInternalGroup TargetGroup => _currentGroupValue;
		public IChoiceProperty<UltrasoundCorrectionType> GroupUltrasoundCorrectionType => _currentGroupValue.FormationSettings.UltrasoundFormation.Value.AScanWindow.UltrasoundCorrectionType;
		public IBeamFormationPositioningProvider? AngleCorrectedBeamFormationPositioningProvider => _currentGroupValue.FormationSettings.UltrasoundFormation.Value.AngleCorrectedBeamFormationPositioningProvider;
		/// <summary>
		/// Null when the group has no business phased-array conventional group; a non-null one must
		/// implement IFormationPositionsProvider, or the explicit cast throws.
		/// </summary>
		public IAngleCorrectedBeamFormationPositioningProvider? BusinessAngleCorrectedBeamFormationPositioningProvider => ((IFormationPositionsProvider?)_currentGroupValue.BusinessPhasedArrayConventionalGroup)?.AngleCorrectedBeamFormationPositioningProvider;
		public INumericProperty<double> ProgrammedAScanRange => _currentGroupValue.ProgrammedAScanRange;
		public INumericProperty<double> ProgrammedAScanStart => _currentGroupValue.ProgrammedAScanStart;
		public INumericProperty<double> AScanStart => _currentGroupValue.AScanStart;
		public INumericProperty<double> AScanRange => _currentGroupValue.AScanRange;
		public IValueProperty<double> PercentageMode => _displaySettings.PercentageMode;
		public INumericProperty<double> FirstAngle { get; }
		public INumericProperty<double> LastAngle { get; }
		/// <summary>
		/// Each read calls GetCurrentContext again rather than caching, so the result follows the
		/// current all-contexts flag.
		/// </summary>
		public IValueProperty<IContext> CurrentContext => GetCurrentContext();
		public IObservableReadOnlyDictionary<uint, IFormationVisualization> FormationVisualization { get; }
		public INumericProperty<double> ReferenceAmplitude => _currentGroupValue.AmplitudeSettings.ReferenceAmplitude;
		public INumericProperty<double>? ReferenceAmplitudeTolerance { get; }
		public IReadOnlyList<INumericProperty<double>> EchoPositions { get; }
		public INumericProperty<double>? EchoTolerance { get; }
		public IPalettes Palettes { get; }
		public bool ShowAxisTicks { get; }
		public ITransformableWeldSolid? WeldSolid { get; }
		public ICustomWeldOverlay? CustomWeldOverlay { get; }
		public IValueProperty<bool> ShowWeld => _displaySettings.ShowWeld;
		public IValueProperty<bool> ShowLegs => _displaySettings.ShowLegs;
		public IValueProperty<bool> ShowMultipleLegs => _displaySettings.ShowMultipleLegs;
		public IValueProperty<bool> ShowCenterLine => _displaySettings.ShowCenterLine;
		public IValueProperty<bool> ShowCursors => _displaySettings.ShowCursor;
		public IValueProperty<bool> ShowCursorValues => _displaySettings.ShowCursorValues;
		/// <summary>
		/// Fixed to null, as are PlateThickness, PalettesState, Inspection and StateMachine below.
		/// </summary>
		public IValueProperty<PartType>? PartType => null;
		public IValueProperty<double>? PlateThickness => null;

		public IInternalSpecimen? InternalSpecimen { get; }
		public IValueProperty<bool> ShowGrid => _displaySettings.ShowAscanGrid;
		public IValueProperty<AscanGridColorType> GridColor => _displaySettings.AscanGridColor;
		public INumericProperty<int> AmplitudeCellQuantity => _displaySettings.AscanGridAmplitudeCellQuantity;
		public INumericProperty<int> UltrasoundCellQuantity => _displaySettings.AscanGridUltrasoundCellQuantity;
		public IValueProperty<bool> ShowGates => _displaySettings.ShowGates;
		public IPalettesState? PalettesState => null;
		public ISpecimen? Specimen => InternalSpecimen;
		/// <summary>
		/// Always false, whatever flags the constructor receives.
		/// </summary>
		public bool IsGateDisplayedOnDataCursor => false;
		public bool IsTimeCorrectedGainSynchronizedOnICrossing { get; } 
		public IPatchAxisContainer? PatchAxisContainer { get; }
		public EmptyCyclePublisher EmptyCyclePublisher { get; }
		public IInternalInspection? Inspection => null;
		/// <summary>
		/// Read from the static GpuLayoutSource rather than from any constructor argument.
		/// </summary>
		public IGpuDestination GpuDestination => GpuLayoutSource.GpuDestination;
		public IStateMachine? StateMachine => null;

		public IReadOnlyValueProperty<UnitSystem> UnitSystem => _displaySettings.UnitSystem;

		public ITcgSection? TcgSection { get; }

		public bool IsTCG { get; }

		/// <summary>
		/// Each instance gets its own property, with the envelope shown by default and zooming off.
		/// </summary>
		public IValueProperty<bool> ShowEnvelope { get; } = PropertiesUtils.CreateSimpleValueProperty(true);

		public IValueProperty<bool> ZoomingModeStatus { get; } = PropertiesUtils.CreateSimpleValueProperty(false);

		public CalibrationScanConfigurationWithPartialContextSelector(
			ICalibrationContextSelection partialContextSelector,
			IChoiceProperty<IGroup> groupSelector,
			IReadOnlyList<INumericProperty<double>> echoPositions,
			INumericProperty<double>? echoTolerance,
			IDisplaySettings displaySettings,
			bool showAxisTicks,
			IBusinessPipelineConfigurator businessPipelineConfigurator,
			IPalettes palettes,
			EmptyCyclePublisher emptyCyclePublisher,
			int sectionIndex,
			IInternalSpecimen? specimen,
			INumericProperty<double>? referenceAmplitudeTolerance = null,
			bool isTcg = false,
			bool isTCGSynchroWithGateI = false,
			INumericProperty<double>? firstAngle = null,
			INumericProperty<double>? lastAngle = null,
			ITcgSection? tcgSection = null)
		{
			partialContextSelector.ThrowIfNull(nameof(partialContextSelector));
			groupSelector.ThrowIfNull(nameof(groupSelector));
			echoPositions.ThrowIfNull(nameof(echoPositions));
			palettes.ThrowIfNull(nameof(palettes));
			emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));

			_partialContextSelector = partialContextSelector;
			// Throws InvalidCastException if the selected group is not an IInternalGroup; the cast
			// runs once, so later selections do not replace this captured group.
			_currentGroupValue = (IInternalGroup)groupSelector.Value;
			// The contexts are read from the group's formation settings at this point, and the
			// tracking selector is bound to this group's ID.
			_calibrationContextSelector = new TrackingContextSelector(GetContexts(groupSelector.Value.FormationSettings), businessPipelineConfigurator, _currentGroupValue.ID);
			_displaySettings = displaySettings;
			_sectionIndex = sectionIndex;
			GroupSelector = groupSelector;
			ReferenceAmplitudeTolerance = referenceAmplitudeTolerance;
			EchoPositions = echoPositions;
			EchoTolerance = echoTolerance;
			ShowAxisTicks = showAxisTicks;
			Palettes = palettes;
			EmptyCyclePublisher = emptyCyclePublisher;
			IsTimeCorrectedGainSynchronizedOnICrossing = isTCGSynchroWithGateI;
			FirstAngle = firstAngle;
			LastAngle = lastAngle;
			InternalSpecimen = specimen;
			// The weld solid and custom overlay come from the specimen only when isTcg is true and
			// a specimen was given; otherwise both stay null.
			WeldSolid = isTcg ? specimen?.WeldGeometry : null;
			CustomWeldOverlay = isTcg ? specimen?.CustomWeldOverlay : null;
			IsTCG = isTcg;
			TcgSection = tcgSection;
			// Starts empty; nothing in this class adds entries.
			FormationVisualization = new ObservableDictionary<uint, IFormationVisualization>();
		}

		/// <summary>
		/// Position pairs are not offered, and neither are data cursor positions in the next
		/// method: both always return false with a null output.
		/// </summary>
		public bool TryCreateCursorPositionPair(AxisType axisType, out IPositionPairWithDelta? positionPair)
		{
			positionPair = null;
			return false;
		}

		public bool TryCreateDataCursorPosition(AxisType axisType, out IPositionAccessor? positionAccessor)
		{
			positionAccessor = null;
			return false;
		}

		/// <summary>
		/// Example: with AllContexts false and _sectionIndex 2, this returns the context choice of
		/// the PartialContextSelector entry at index 2; with AllContexts true it returns the
		/// tracking selector's full context choice.
		/// </summary>
		private IChoiceProperty<IContext> GetCurrentContext()
		{
			return _partialContextSelector.AllContexts.Value
				? (IChoiceProperty<IContext>)_calibrationContextSelector.Contexts
				: (IChoiceProperty<IContext>)_partialContextSelector.PartialContextSelector[_sectionIndex].Contexts;
		}

		/// <summary>
		/// Returns the collection value current at call time; the constructor calls it once and
		/// passes the result to the tracking selector.
		/// </summary>
		private static IContextCollection GetContexts(IFormationSettings formationSettings)
		{
			return formationSettings.Contexts.Value;
		}
	}
}
