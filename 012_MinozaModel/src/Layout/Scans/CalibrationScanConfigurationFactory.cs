/*
 * Builds calibration scan configurations, but only for the group currently held by the group
 * selector; requests for an explicit group or for no group throw. The four constructors fill one
 * set of readonly fields in different ways. One takes a full context selector. One takes a
 * per-section calibration selection with cursor positions and a business pipeline configurator.
 * One is an automatic-TCG mode with a TCG section. CreateForCurrentGroup picks a builder from that
 * stored state and from the selected group's technology. Full matrix capture groups get a
 * configuration without a context selector; for other groups the partial-selection flag decides
 * between the two remaining builders. Every configuration it builds receives the factory's stored
 * display settings, palettes and empty-cycle publisher.
 */
#nullable enable

using System.Collections.Generic;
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
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.Layout.Scans
{
	internal sealed class CalibrationScanConfigurationFactory : IScanConfigurationFactory
	{
		/// <summary>
		/// Set only by the partial-selection constructor; when true, groups that are not full
		/// matrix capture get a CalibrationScanConfigurationWithPartialContextSelector.
		/// </summary>
		private readonly bool _hasPartialContextSelector;
		private readonly bool _isGateDisplayedOnDataCursor;
		private readonly bool _isTcgSynchroWithGateI;
		private readonly int _sectionIndex;
		/// <summary>
		/// Defaults to true; only the partial-selection and automatic-TCG constructors overwrite
		/// it.
		/// </summary>
		private readonly bool _showAxisTicks = true;
		private readonly IContextSelector _contextSelector;
		/// <summary>
		/// Null unless the partial-selection constructor ran; CreateWithPartialContextSelector
		/// passes it with the null-forgiving operator on that basis.
		/// </summary>
		private readonly ICalibrationContextSelection? _partialContextSelector;
		private readonly IChoiceProperty<IGroup> _groupSelector;
		private readonly INumericProperty<double>? _referenceAmplitudeTolerance;
		/// <summary>
		/// Non-null after construction: two constructors null-check the argument, and the other two
		/// substitute a new empty list.
		/// </summary>
		private readonly IReadOnlyList<INumericProperty<double>> _echoPositions;
		private readonly INumericProperty<double>? _echoTolerance;
		private readonly IDisplaySettings _displaySettings;
		/// <summary>
		/// Assigned only by the partial-selection constructor and read only by
		/// CreateWithoutContextSelector, so a full matrix capture configuration gets cursor
		/// positions only from a partial-selection factory.
		/// </summary>
		private readonly ICursorPositions? _cursorPositions;
		/// <summary>
		/// Assigned only by the partial-selection constructor; the other constructors leave it at
		/// its default.
		/// </summary>
		private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
		private readonly IPalettes _palettes;
		private readonly IInternalSpecimen? _specimen;
		private readonly EmptyCyclePublisher _emptyCyclePublisher;
		/// <summary>
		/// Left null by the automatic-TCG constructor, and ignored for full matrix capture groups,
		/// which always get null angles.
		/// </summary>
		private readonly INumericProperty<double>? _firstAngle;
		private readonly INumericProperty<double>? _lastAngle;
		/// <summary>
		/// Set only by the automatic-TCG constructor, which also turns _isAutoTcg on.
		/// </summary>
		private readonly ITcgSection? _tcgSection;
		private readonly bool _isAutoTcg;

		/// <summary>
		/// Overload without echo markers: it forwards a new empty echo list and a null echo
		/// tolerance to the next constructor, so that constructor's checks apply.
		/// </summary>
		public CalibrationScanConfigurationFactory(
			IContextSelector calibrationContextSelector,
			IChoiceProperty<IGroup> groupSelector,
			IDisplaySettings displaySettings,
			IPalettes palettes,
			EmptyCyclePublisher emptyCyclePublisher,
			INumericProperty<double>? firstAngle,
			INumericProperty<double>? lastAngle,
			IInternalSpecimen? specimen = null,
			bool isGateDisplayedOnDataCursor = false,
			bool isTcgSynchroWithGateI = false,
			INumericProperty<double>? referenceAmplitudeTolerance = null)
			: this(calibrationContextSelector, groupSelector, new List<INumericProperty<double>>(), null, displaySettings, palettes, emptyCyclePublisher, firstAngle, lastAngle, specimen, isGateDisplayedOnDataCursor, isTcgSynchroWithGateI, referenceAmplitudeTolerance)
		{
		}

		/// <summary>
		/// Context-selector constructor; the required collaborators pass through ThrowIfNull before
		/// any field is assigned, while the tolerances, angles and specimen may be null.
		/// </summary>
		public CalibrationScanConfigurationFactory(
			IContextSelector calibrationContextSelector,
			IChoiceProperty<IGroup> groupSelector,
			IReadOnlyList<INumericProperty<double>> echoPositions,
			INumericProperty<double>? echoTolerance,
			IDisplaySettings displaySettings,
			IPalettes palettes,
			EmptyCyclePublisher emptyCyclePublisher,
			INumericProperty<double>? firstAngle,
			INumericProperty<double>? lastAngle,
			IInternalSpecimen? specimen,
			bool isGateDisplayedOnDataCursor = false,
			bool isTcgSynchroWithGateI = false,
			INumericProperty<double>? referenceAmplitudeTolerance = null)
		{
			calibrationContextSelector.ThrowIfNull(nameof(calibrationContextSelector));
			groupSelector.ThrowIfNull(nameof(groupSelector));
			echoPositions.ThrowIfNull(nameof(echoPositions));
			displaySettings.ThrowIfNull(nameof(displaySettings));
			palettes.ThrowIfNull(nameof(palettes));
			emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));

			_contextSelector = calibrationContextSelector;
			_groupSelector = groupSelector;
			_echoPositions = echoPositions;
			_echoTolerance = echoTolerance;
			_referenceAmplitudeTolerance = referenceAmplitudeTolerance;
			_displaySettings = displaySettings;
			_palettes = palettes;
			_emptyCyclePublisher = emptyCyclePublisher;
			_isGateDisplayedOnDataCursor = isGateDisplayedOnDataCursor;
			_isTcgSynchroWithGateI = isTcgSynchroWithGateI;
			_firstAngle = firstAngle;
			_lastAngle = lastAngle;
			_specimen = specimen;
		}

		/// <summary>
		/// Partial-selection constructor: instead of a context selector it takes a per-section
		/// calibration selection, the index of the section to show, cursor positions and a business
		/// pipeline configurator, and it sets _hasPartialContextSelector.
		/// </summary>
		public CalibrationScanConfigurationFactory(
			ICalibrationContextSelection partialContextSelector,
			IChoiceProperty<IGroup> groupSelector,
			IReadOnlyList<INumericProperty<double>> echoPositions,
			INumericProperty<double>? echoTolerance,
			INumericProperty<double>? referenceAmplitudeTolerance,
			IDisplaySettings displaySettings,
			ICursorPositions? cursorPositions,
			IBusinessPipelineConfigurator businessPipelineConfigurator,
			bool showAxisTicks,
			IPalettes palettes,
			EmptyCyclePublisher emptyCyclePublisher,
			int sectionIndex,
			INumericProperty<double>? firstAngle,
			INumericProperty<double>? lastAngle,
			IInternalSpecimen? specimen,
			bool isGateDisplayedOnDataCursor = false,
			bool isTcgSynchroWithGateI = false)
		{
			groupSelector.ThrowIfNull(nameof(groupSelector));
			echoPositions.ThrowIfNull(nameof(echoPositions));
			displaySettings.ThrowIfNull(nameof(displaySettings));
			palettes.ThrowIfNull(nameof(palettes));
			emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));

			_sectionIndex = sectionIndex;
			_partialContextSelector = partialContextSelector;
			_groupSelector = groupSelector;
			_echoPositions = echoPositions;
			_echoTolerance = echoTolerance;
			_referenceAmplitudeTolerance = referenceAmplitudeTolerance;
			_displaySettings = displaySettings;
			_cursorPositions = cursorPositions;
			_showAxisTicks = showAxisTicks;
			_businessPipelineConfigurator = businessPipelineConfigurator;
			_palettes = palettes;
			_hasPartialContextSelector = true;
			_emptyCyclePublisher = emptyCyclePublisher;
			_isGateDisplayedOnDataCursor = isGateDisplayedOnDataCursor;
			_isTcgSynchroWithGateI = isTcgSynchroWithGateI;
			_firstAngle = firstAngle;
			_lastAngle = lastAngle;
			_specimen = specimen;
		}

		/// <summary>
		/// Automatic-TCG constructor: it stores the TCG section and sets _isAutoTcg, forces the
		/// gate-on-data-cursor flag off, leaves the echo list empty, and leaves the angles and echo
		/// tolerance null.
		/// </summary>
		public CalibrationScanConfigurationFactory(
			IContextSelector calibrationContextSelector,
			IChoiceProperty<IGroup> groupSelector,
			IDisplaySettings displaySettings,
			IPalettes palettes,
			EmptyCyclePublisher emptyCyclePublisher,
			ITcgSection tcgSection,
			IInternalSpecimen? specimen,
			bool isTcgSynchroWithGateI,
			INumericProperty<double>? referenceAmplitudeTolerance,
			bool showAxisTicks)
		{
			groupSelector.ThrowIfNull(nameof(groupSelector));
			displaySettings.ThrowIfNull(nameof(displaySettings));
			palettes.ThrowIfNull(nameof(palettes));
			emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));

			_contextSelector = calibrationContextSelector;
			_echoPositions = new List<INumericProperty<double>>();
			_groupSelector = groupSelector;
			_referenceAmplitudeTolerance = referenceAmplitudeTolerance;
			_displaySettings = displaySettings;
			_showAxisTicks = showAxisTicks;
			_palettes = palettes;
			_emptyCyclePublisher = emptyCyclePublisher;
			_isGateDisplayedOnDataCursor = false;
			_isTcgSynchroWithGateI = isTcgSynchroWithGateI;
			_specimen = specimen;
			_isAutoTcg = true;
			_tcgSection = tcgSection;
		}

		/// <summary>
		/// Always throws InvalidOperationException, as does Create below: only the current group is
		/// served.
		/// </summary>
		public T CreateNoGroup<T>() where T : IScanConfiguration
		{
			throw new System.InvalidOperationException("This factory can only create configurations that target the current group.");
		}

		public T Create<T>(uint targetGroupId) where T : IScanConfiguration
		{
			throw new System.InvalidOperationException("This factory can only create configurations that target the current group.");
		}

		/// <summary>
		/// Builds the configuration for whichever group the selector holds now, and reports that
		/// group's ID through currentGroupId. The (T)(object) cast hands the concrete configuration
		/// back as the caller's type; it throws InvalidCastException at run time if the built type
		/// does not implement T.
		/// </summary>
		public T CreateForCurrentGroup<T>(out uint currentGroupId) where T : IScanConfiguration
		{
			// This is checked before the partial-selection flag, so a full matrix capture group
			// gets the configuration without a context selector whichever constructor built the
			// factory.
			if (_groupSelector.Value.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
			{
				CalibrationScanConfiguration calibrationScanConfiguration = CreateWithoutContextSelector();
				// The ID is read back from the built configuration's GroupSelector, which the
				// builders fill from the factory's own _groupSelector.
				currentGroupId = calibrationScanConfiguration.GroupSelector.Value.ID;
				return (T)(object)calibrationScanConfiguration;
			}

			// For any other technology, a factory built by the partial-selection constructor takes
			// this branch, and every other factory takes the full-context branch.
			if (_hasPartialContextSelector)
			{
				var calibrationScanConfiguration = CreateWithPartialContextSelector();
				currentGroupId = calibrationScanConfiguration.GroupSelector.Value.ID;
				return (T)(object)calibrationScanConfiguration;
			}
			else
			{
				var calibrationScanConfiguration = CreateWithContextSelector();
				currentGroupId = calibrationScanConfiguration.GroupSelector.Value.ID;
				return (T)(object)calibrationScanConfiguration;
			}
		}

		/// <summary>
		/// Passes null where CreateWithoutContextSelector passes _cursorPositions; that field is
		/// set only in partial-selection mode, which never reaches this builder.
		/// </summary>
		private CalibrationScanConfiguration CreateWithContextSelector()
		{
			// This is the only builder that forwards _isAutoTcg and _tcgSection, so automatic TCG
			// applies only through this path.
			return new CalibrationScanConfiguration(
				_contextSelector,
				_groupSelector,
				_echoPositions,
				_displaySettings,
				null,
				_showAxisTicks,
				_palettes,
				_emptyCyclePublisher,
				_specimen,
				_isGateDisplayedOnDataCursor,
				_isTcgSynchroWithGateI,
				_referenceAmplitudeTolerance,
				_firstAngle,
				_lastAngle,
				_isAutoTcg,
				_tcgSection);
		}

		/// <summary>
		/// Reached only when the partial-selection constructor built the factory, so
		/// _partialContextSelector and _businessPipelineConfigurator are assigned while _tcgSection
		/// stays null.
		/// </summary>
		private CalibrationScanConfigurationWithPartialContextSelector CreateWithPartialContextSelector()
		{
			return new CalibrationScanConfigurationWithPartialContextSelector(
				_partialContextSelector!,
				_groupSelector,
				_echoPositions,
				_echoTolerance,
				_displaySettings,
				_showAxisTicks,
				_businessPipelineConfigurator!,
				_palettes,
				_emptyCyclePublisher,
				_sectionIndex,
				_specimen!,
				_referenceAmplitudeTolerance,
				_isGateDisplayedOnDataCursor,
				_isTcgSynchroWithGateI,
				_firstAngle,
				_lastAngle,
				_tcgSection);
		}
		
		/// <summary>
		/// Used for full matrix capture groups: no context selector, no angle range, automatic TCG
		/// off and no TCG section, but cursor positions when the factory has them.
		/// </summary>
		private CalibrationScanConfiguration CreateWithoutContextSelector()
		{
			return new CalibrationScanConfiguration(
				null,
				_groupSelector,
				_echoPositions,
				_displaySettings,
				_cursorPositions,
				_showAxisTicks,
				_palettes,
				_emptyCyclePublisher,
				_specimen,
				_isGateDisplayedOnDataCursor,
				_isTcgSynchroWithGateI,
				_referenceAmplitudeTolerance,
				null,
				null,
				false,
				null);
		}
	}
}
