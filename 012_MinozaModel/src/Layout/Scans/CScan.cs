/*
 * Displays C-scan data for a target group by building a horizontal and a vertical data display
 * axis, measure and reference cursors on them, and data cursors that follow the group's scan,
 * index or context position. BindToConfiguration must run first: it stores the live scan
 * configuration, decides whether the scan axis lies horizontally, picks both axis types, builds
 * axes and cursors, and subscribes to configuration, group and data-source changes. Later
 * inspection type, skew, encoder, reversal or context changes tear down and rebuild the affected
 * axes and cursors. Thickness, rectification and data-source changes instead reconfigure the
 * pipeline data source, palette axis and playback. The data-source and thickness handlers
 * dereference the configurator stored by ConfigurePipeline, so it must be set before those changes
 * arrive.
 */
namespace Minoza.Model.Layout.Scans
{
	using BaseUtil.Net.Disposable;
	using BaseUtil.Net.Unit;
	using BaseUtil.Net.Value;
	using BaseUtil.Net.Value.Presentation;
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Text;
	using Minoza.BusinessCore;
	using Minoza.DataComponent;
	using Minoza.Model.Data;
	using Minoza.Model.Display.Palette;
	using Minoza.Model.Generic;
	using Minoza.Model.Inspection;
	using Minoza.Model.Layout.Axes;
	using Minoza.Model.Layout.Configuration;
	using Minoza.Model.Layout.Configuration.Configurators;
	using Minoza.Model.Layout.Extensions;
	using Minoza.Model.Layout.Factories;
	using Minoza.Model.Layout.Overlays.Cursors;
	using Minoza.Model.Layout.Utils;
	using Minoza.Model.Playback;
	using Minoza.Model.Position;
	using Minoza.Model.Tool;
	using Minoza.Model.UltrasoundTechnology;
	using Minoza.Model.UltrasoundTechnology.Gate;
	using Minoza.Model.UltrasoundTechnology.Zoom;
	using Color = BaseUtil.Net.Value.Presentation.Color;
	using Inspection = Minoza.Model.Inspection;
	using IAxis = Minoza.Model.Layout.Axes.IAxis;
	using DataCursor = Minoza.Model.Layout.Overlays.Cursors.DataCursor;
	using IContextCollection = Minoza.Model.UltrasoundTechnology.IContextCollection;

	/// <summary>
	/// Represents a scan for C-scan data display.
	/// </summary>
	internal sealed class CScan : SurfaceScanBase, ICScan, IConfigurableScan
	{
		/// <summary>
		/// Combined with the group ID to select this scan's multi-context C-scan data configurator
		/// from the business pipeline.
		/// </summary>
		private const uint CScanDisplayPipelineInstanceIndex = 20;

		/// <summary>
		/// Holds the value triggers created in RegisterToModelEvents; disposing it in
		/// UnbindConfiguration stops those callbacks once the configuration is released.
		/// </summary>
		private readonly DisposableComposite _observers = new DisposableComposite();
		/// <summary>
		/// Holds cursor position pairs and scan axis wrappers created while building axes; they
		/// live for the current binding and are disposed together on unbind.
		/// </summary>
		private readonly DisposableComposite _configurationBoundDisposables = new DisposableComposite();
		private readonly IPlaybackCommandManager _playbackCommandManager;
		/// <summary>
		/// Null before BindToConfiguration and after UnbindConfiguration; most members dereference
		/// it without a check, so they work only while bound.
		/// </summary>
		private ICScanConfiguration _currentScanConfiguration;
		private IBusinessPipelineConfigurator _businessPipelineConfigurator;
		/// <summary>
		/// Cached result of GetIsScanAxisHorizontal; skew changes compare a fresh result against it
		/// to decide whether a rebuild is needed.
		/// </summary>
		private bool _isScanAxisHorizontal;
		/// <summary>
		/// Together with the vertical type, this keys DisplayAxes.DataAxes, limits which cursors
		/// are visible, and selects the kind of data cursor for each orientation.
		/// </summary>
		private AxisType _horizontalAxisType;
		private AxisType _verticalAxisType;
		/// <summary>
		/// Follows the current context angle or VPA; null when the group has a single context or
		/// when the last built cursor was for an index axis.
		/// </summary>
		private DataCursor _contextDataCursor;
		/// <summary>
		/// Set when the horizontal axis holds a scan or index axis and cleared when it holds a
		/// context axis; an existing instance is updated in place on rebuilds.
		/// </summary>
		private PatchDataCursor _horizontalAxisDataCursor;
		private PatchDataCursor _verticalAxisDataCursor;
		/// <summary>
		/// Kept so the same collection instance is unsubscribed on unbind, and read by
		/// GetIndexAxisType and InitializeContextDataCursor for its ContextSelector.
		/// </summary>
		private IContextCollection _observedContextCollection;
		/// <summary>
		/// Supplies Start and Range to the display axis built by CreateIndexAxis; bound there and
		/// unbound in UnbindConfiguration.
		/// </summary>
		private readonly CscanIndexAxis _indexAxis = new CscanIndexAxis();

		/// <summary>
		/// Initializes a new instance of the <see cref="CScan" /> class.
		/// </summary>
		/// <param name="displayAxisFactory">The display axis factory.</param>
		/// <param name="cursorFactory">The cursor factory.</param>
		/// <param name="zoomCommand">The zoom command.</param>
		/// <param name="playbackCommandManager">The playback command manager.</param>
		/// <exception cref="ArgumentNullException">If a reference is null.</exception>
		public CScan(IDisplayAxisFactory displayAxisFactory, ICursorFactory cursorFactory, IZoomCommand zoomCommand, IPlaybackCommandManager playbackCommandManager)
			: base(displayAxisFactory, cursorFactory, zoomCommand, playbackCommandManager)
		{
			// The base also receives this manager; the field keeps a reference for playback calls
			// made when the data source or thickness settings change.
			this._playbackCommandManager = playbackCommandManager ?? throw new ArgumentNullException(nameof(playbackCommandManager));
		}

		/// <summary>
		/// Event that gets raised when the vertical axis inversion changes.
		/// </summary>
		public event Action VerticalAxisInversionChanged;

		/// <summary>
		/// The index of the data source assigned to the group
		/// </summary>
		public int DataSourceIndex { get; set; }

		/// <summary>
		/// Inspection Type.
		/// </summary>
		public IReadOnlyValueProperty<InspectionType> InspectionType
		{
			get
			{
				// Reads through the bound configuration, so this is valid only between
				// BindToConfiguration and UnbindConfiguration.
				return this._currentScanConfiguration.Inspection.Type;
			}
		}

		/// <summary>
		/// Whether this scan uses the business pipeline.
		/// </summary>
		public bool IsUsingPipeline
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the skew angle of the probe of the target group.
		/// </summary>
		internal double ProbeSkewAngle
		{
			get
			{
				return this.TargetGroup.SourceProbeAssembly.Value.Pulser.MechanicalSettings.SkewAngle.Value;
			}
		}

		/// <summary>
		/// Checks only the formation type of the target group and returns false when there is no
		/// target group.
		/// </summary>
		private bool IsLinearAtZeroDegree
		{
			get
			{
				IInternalGroup group = this.TargetGroup;
				if (group == null)
				{
					return false;
				}

				return group.FormationSettings.Type.Value == FormationType.Linear;
			}
		}

		/// <summary>
		/// Supports binding the scan to a live CScanConfiguration.
		/// </summary>
		/// <remarks>
		/// A bound CScan writes its current state to the live configuration and reads its initial state from the configuration.
		/// While bound, any changes made to scan properties will be reflected by that scan's configuration as they happen.
		/// </remarks>
		/// <param name="scanConfigurationFactory">Creates the scan configuration used to store the specific scan state live.</param>
		public void BindToConfiguration(IScanConfigurationFactory scanConfigurationFactory)
		{
			// Stored first because every later step reads this configuration.
			this._currentScanConfiguration = this.CreateScanConfiguration<ICScanConfiguration>(scanConfigurationFactory);
			if (this._currentScanConfiguration.IndexPosition != null)
			{
				// Index and scan position changes share one handler, which acts only during
				// acquisition.
				this._currentScanConfiguration.IndexPosition.PropertyChanged += this.OnScanIndexPositionPropertyChanged;
			}

			if (this._currentScanConfiguration.ScanPosition != null)
			{
				this._currentScanConfiguration.ScanPosition.PropertyChanged += this.OnScanIndexPositionPropertyChanged;
			}

			// Captured before the axes are built because GetIndexAxisType reads its
			// ContextSelector for non-raster, non-linear groups.
			this._observedContextCollection = this.TargetGroup.FormationSettings.Contexts.Value;
			this.InitializeAxesAndReferenceMeasurementCursors();
			// Zoom mode is copied into the zoom before HandleZoomingModeStatus applies that status
			// further down.
			this.Zoom.IsZoomingModeEnabled.Value = this._currentScanConfiguration.ZoomingModeStatus.Value;
			// Needs the axes created above, since InitializeDataCursors looks them up in
			// DisplayAxes.DataAxes by the chosen axis types.
			this.InitializeDataCursors();
			this.CreatePaletteAxis(this._currentScanConfiguration.PalettesState);
			// Subscribed after the axes exist, so a context change can compare the freshly
			// computed vertical axis type with the one already built.
			this._observedContextCollection.CollectionChanged += this.HandleContextCollectionChange;
			this.BindToConfiguration();
			this.RegisterToModelEvents();
			this.HandleZoomingModeStatus(this._currentScanConfiguration.ZoomingModeStatus);
			this.UpdateCursorsVisibility(this._currentScanConfiguration.ShowCursors.Value);
			this.UpdateCursorLabelsVisibility(this._currentScanConfiguration.ShowCursorValues.Value);
			// Subscribes only when the group has at least one C-scan data source, using the source
			// at DataSourceIndex.
			this.RegisterToDataSource();
			IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup = this.TargetGroup.BusinessPhasedArrayConventionalGroup;

			// The same offset update runs again from OnElementApertureChange, using the beam scan
			// offsets of the group's phased-array conventional group.
			this.UpdateScanDisplayOffset(this._currentScanConfiguration.PatchAxisContainer, this.TargetGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning, this._currentScanConfiguration.Inspection.InternalPatch.BusinessDataArea, null, null, phasedArrayConventionalContextGroup.GetBeamScanOffsets);
		}

		/// <summary>
		/// Reverses BindToConfiguration: data source, context collection and configuration events
		/// are unsubscribed, then observers, bound disposables, axes and cursors are released
		/// before the base unbinds. The null checks let those steps be skipped when nothing is
		/// bound.
		/// </summary>
		public override void UnbindConfiguration()
		{
			this.UnregisterFromDataSource();
			if (this._observedContextCollection != null)
			{
				this._observedContextCollection.CollectionChanged -= this.HandleContextCollectionChange;
				this._observedContextCollection = null;
			}

			if (this._currentScanConfiguration != null)
			{
				if (this._currentScanConfiguration.IndexPosition != null)
				{
					this._currentScanConfiguration.IndexPosition.PropertyChanged -= this.OnScanIndexPositionPropertyChanged;
				}

				if (this._currentScanConfiguration.ScanPosition != null)
				{
					this._currentScanConfiguration.ScanPosition.PropertyChanged -= this.OnScanIndexPositionPropertyChanged;
				}

				// This event was subscribed directly rather than through _observers, so it has to
				// be removed here explicitly.
				this._currentScanConfiguration.Inspection.ScanEncoderChanged -= this.OnScanEncoderChanged;
				this._currentScanConfiguration = null;
			}

			this._indexAxis.UnbindFromConfiguration();
			this._observers.Dispose();
			this._configurationBoundDisposables.Dispose();
			// Data cursors are unbound but their fields are kept, so a later bind updates the same
			// instances instead of creating new ones.
			this._horizontalAxisDataCursor?.UnbindConfiguration();
			this._verticalAxisDataCursor?.UnbindConfiguration();
			this._contextDataCursor?.UnbindConfiguration();
			this.DisplayAxes.ClearAndDisposeElements();
			this.ClearAndDisposeCursors();
			this.Zoom.UnlinkAll();

			base.UnbindConfiguration();
		}

		/// <summary>
		/// Returns true if this scan overlay uses the given axis type. This query is being used to help identify which axis to use for positioning the ruler markers
		/// if there are more than one axis of that type.
		/// </summary>
		/// <param name="type">The axis type to check against.</param>
		/// <returns>True if this scan overlay uses the given axis type,false otherwise.</returns>
		public override bool IsUsing(AxisType type)
		{
			// For example, with a Scan horizontal axis and an Angle vertical axis, Angle returns
			// true and VolumetricIndex returns false.
			return type == this._horizontalAxisType || type == this._verticalAxisType;
		}

		/// <summary>
		/// Configures the business pipeline to display CScan.
		/// </summary>
		/// <param name="pipelineConfigurator">The pipeline configurator.</param>
		/// <exception cref="InvalidOperationException">
		///     If the scan configuration wasn't bound or the pipeline configuration is
		///     null.
		/// </exception>
		public void ConfigurePipeline(IBusinessPipelineConfigurator pipelineConfigurator)
		{
			if (this._currentScanConfiguration == null)
			{
				throw new InvalidOperationException(
					"A valid scan configuration must be bound before attempting to configure the pipeline. Did you call BindToConfiguration()?");
			}

			// Stored for later use by the data-source and thickness handlers, which read its
			// MultiContextCScanData.
			this._businessPipelineConfigurator = pipelineConfigurator ?? throw new ArgumentNullException(nameof(pipelineConfigurator));
		}

		/// <summary>
		/// Whether the Vertical Axis is Inverted
		/// </summary>
		/// <returns>True,if vertical axis is inverted otherwise false.</returns>
		public bool IsVerticalAxisInverted()
		{
			// BottomToTop counts as inverted; CreateVerticalAxis produces it whenever the C-scan
			// is not reversed. With no vertical data axis the result is false.
			return this.DisplayAxes?.GetFirstOrientedDataDisplayAxis(Orientation.Vertical)?.Direction == Direction.BottomToTop;
		}

		/// <summary>
		/// Whether the Horizontal Axis is Inverted
		/// </summary>
		/// <returns>True,if horizontal axis is inverted otherwise false.</returns>
		public bool IsHorizontalAxisInverted()
		{
			// RightToLeft arises only from CreateHorizontalAxis when the C-scan is reversed and
			// the new system axis option is enabled.
			return this.DisplayAxes?.GetFirstOrientedDataDisplayAxis(Orientation.Horizontal)?.Direction == Direction.RightToLeft;
		}

		/// <summary>
		/// Returns true if the Axis is horizontal,false otherwise.
		/// </summary>
		/// <returns>True if scan axis is horizontal, otherwise false.</returns>
		public bool IsScanAxisHorizontal()
		{
			return this._isScanAxisHorizontal;
		}

		/// <summary>
		/// Whether it is ut group
		/// </summary>
		/// <returns>True if ut group, otherwise false.</returns>
		public bool IsUtGroup()
		{
			return this.TargetGroup.GroupTechnology.Value == Technology.ConventionalUltrasound;
		}

		/// <summary>
		/// Pixel size changed.
		/// </summary>
		public void OnPixelSizeChanged()
		{
		}

		/// <summary>
		/// Triggers a palette update.
		/// </summary>
		public void OnPalettesChanged()
		{
			// The palette axis model binding is refreshed before the zoom/pan bindings that depend
			// on it.
			this.UpdatePaletteAxisModelPaletteBinding();
			this.RefreshPaletteZoomPanBindings();
		}

		/// <summary>
		/// Gets the palette type used to display the C-scan data.
		/// </summary>
		public override PaletteType ActivePaletteType
		{
			get
			{
				// Precedence runs from total focusing method, to position or thickness source, to
				// rectification. For example, a linear group with an amplitude source and no
				// rectification gets RF.
				if (this.TargetGroup.FormationSettings.Type.Value == FormationType.TotalFocusingMethod)
				{
					return PaletteType.TFMAmplitude;
				}

				// Requires DataSourceIndex to be a valid index into the group's C-scan data
				// sources.
				CScanDataSource selectedDataSource = this.TargetGroup.CScanDataSources[this.DataSourceIndex].Value;
				if (selectedDataSource.IsPosition || selectedDataSource.IsThickness)
				{
					return PaletteType.Position;
				}

				// If rectification is none, use the RF amplitude palette.
				if (this.RectificationTypeValue == RectificationType.NoRectification)
				{
					return PaletteType.RF;
				}

				return PaletteType.Amplitude;
			}
		}

		/// <summary>
		/// Gets the total number of data points available for CScan
		/// </summary>
		public override int ScanDataCount
		{
			get
			{
				// Counts points along the business data area's scan axis of the bound
				// configuration.
				return this._currentScanConfiguration.Inspection.InternalPatch.BusinessDataArea.ScanAxis.Count;
			}
		}

		/// <summary>
		/// Dispose Cscan Display Axis
		/// </summary>
		/// <param name="disposing">Indicates whether user has called Dispose,or the finalizer.</param>
		protected override void Dispose(bool disposing)
		{
		    // Data cursors and the index axis are disposed only here; UnbindConfiguration merely
		    // unbinds them.
		    if (disposing)
		    {
		        this._horizontalAxisDataCursor?.Dispose();
		        this._verticalAxisDataCursor?.Dispose();
		        this._contextDataCursor?.Dispose();
		        this._indexAxis.Dispose();
		    }

		    base.Dispose(disposing);
		}

		/// <summary>
		/// Refreshes the Cursors for horizontal and index axis,read the latest axis value and moves the data cursors.
		/// </summary>
		/// <param name="displayAxis">The scan axis.</param>
		/// <param name="position">The position in axis domain.</param>
		protected override void MoveDataCursor(IDisplayAxis displayAxis, double position)
		{
			// The reference axis behind the display axis selects the cursor to move: horizontal
			// first, then context, then vertical. An axis matching none of them moves nothing.
			IAxis axis = displayAxis.ReferenceAxis;

			if (this._horizontalAxisDataCursor.IsSourceAxisMatch(axis))
			{
				this._horizontalAxisDataCursor.Move(position);
			}
			else if (this._contextDataCursor != null && this._contextDataCursor.IsSourceAxisMatch(axis))
			{
				this._contextDataCursor.Move(position);
			}
			else if (this._verticalAxisDataCursor != null && this._verticalAxisDataCursor.IsSourceAxisMatch(axis))
			{
				this._verticalAxisDataCursor.Move(position);
			}
		}

		/// <summary>
		/// changes visibility of cursors.
		/// </summary>
		/// <param name="showCursors">whether to show cursor.</param>
		protected override void UpdateCursorsVisibility(bool showCursors)
		{
			foreach (IInternalCursor cursor in this.Cursors)
			{
				// A cursor is shown only when showCursors is set and its reference axis type is
				// one of the two current axis types, so cursors left on other types stay hidden.
				cursor.IsVisible.Value = showCursors && (cursor.ReferenceAxis.Type == this._horizontalAxisType || cursor.ReferenceAxis.Type == this._verticalAxisType);
			}
		}

		/// <summary>
		/// Builds the horizontal axis with measure and reference cursors whose positions come from
		/// a configuration position pair, which lives with the bound disposables.
		/// </summary>
		private void InitializeHorizontalAxis()
		{
			IInternalDisplayAxis displayAxis = this.CreateHorizontalAxis();
			// For example, when the scan axis is vertical, the horizontal cursors use
			// VolumetricIndex positions; when it is horizontal, they use Scan.
			AxisType cursorAxisType = GetAxisTypeForCursors(Orientation.Horizontal, this._isScanAxisHorizontal);
			IPositionPairWithDelta positionPair = this._currentScanConfiguration.CreateCursorPositionPair(cursorAxisType);
			this._configurationBoundDisposables.Add(positionPair);
			this.CreateAndAddCursor(displayAxis, CursorUsage.Measure, positionPair.Measure);
			this.CreateAndAddCursor(displayAxis, CursorUsage.Reference, positionPair.Reference);
			this.UpdateCursorsVisibility(this._currentScanConfiguration.ShowCursors.Value);
		}

		private IInternalDisplayAxis CreateVerticalAxis()
		{
			// Reversal flips the default BottomToTop direction to TopToBottom.
			Direction direction = this.IsCScanReversed() ? Direction.TopToBottom : Direction.BottomToTop;

			// The vertical axis shows whichever of the scan and index axes is not horizontal.
			if (this._isScanAxisHorizontal)
			{
				return this.CreateIndexAxis(this._verticalAxisType, Orientation.Vertical, direction);
			}

			return this.CreateScanAxis(this._verticalAxisType, Orientation.Vertical, direction);
		}

		private IInternalDisplayAxis CreateIndexAxis(AxisType axisType, Orientation orientation, Direction direction)
		{
			// Context axes (Angle, Vpa) use the group's zoom for that axis type; other index axes
			// share the patch index zoom.
			IZoomPan indexZoom = IsContextAxis(axisType) ? this.TargetGroup.Zooms.GetZoomPan(axisType) : this._currentScanConfiguration.PatchAxisContainer.Index.Zoom;

			Color indexAxisColor = this.GetIndexAxisColor();

			IInternalDisplayAxis displayAxis = this.AddDataDisplayAxis(axisType, orientation, this._indexAxis.Start, this._indexAxis.Range, indexZoom, indexAxisColor, direction);

			// Bound after the display axis has taken the index axis Start and Range properties.
			this._indexAxis.BindToConfiguration(this.TargetGroup, this._currentScanConfiguration.Encoding, this._currentScanConfiguration.StateMachine, this._currentScanConfiguration.UnitSystem);
			return displayAxis;
		}

		private void InitializeVerticalAxis()
		{
			IInternalDisplayAxis displayAxis = this.CreateVerticalAxis();

			// Context axes get no measure or reference cursors; their position is tracked by the
			// context data cursor instead.
			if (IsContextAxis(this._verticalAxisType))
			{
				return;
			}

			AxisType cursorAxisType = GetAxisTypeForCursors(Orientation.Vertical, this._isScanAxisHorizontal);
			IPositionPairWithDelta positionPair = this._currentScanConfiguration.CreateCursorPositionPair(cursorAxisType);
			this._configurationBoundDisposables.Add(positionPair);
			this.CreateAndAddCursor(displayAxis, CursorUsage.Measure, positionPair.Measure);
			this.CreateAndAddCursor(displayAxis, CursorUsage.Reference, positionPair.Reference);
			this.UpdateCursorsVisibility(this._currentScanConfiguration.ShowCursors.Value);
		}

		private IInternalDisplayAxis CreateHorizontalAxis()
		{
			// With the new system axis option off, the horizontal axis is always a left-to-right
			// scan axis, whatever the orientation or reversal.
			if (!DebugOptions.EnableNewSystemAxis)
			{
				return this.CreateScanAxis(this._horizontalAxisType, Orientation.Horizontal, Direction.LeftToRight);
			}

			Direction direction = this.IsCScanReversed() && DebugOptions.EnableNewSystemAxis ? Direction.RightToLeft : Direction.LeftToRight;

			if (this._isScanAxisHorizontal)
			{
				return this.CreateScanAxis(this._horizontalAxisType, Orientation.Horizontal, direction);
			}

			return this.CreateIndexAxis(this._horizontalAxisType, Orientation.Horizontal, direction);
		}

		private IInternalDisplayAxis CreateScanAxis(AxisType axisType, Orientation orientation, Direction direction)
		{
			IModelAxis modelScanAxis = this._currentScanConfiguration.PatchAxisContainer.Scan;
			// Wraps the model scan limits in the current distance unit at the data area's scan
			// resolution; the wrapper is disposed on unbind.
			NumericPropertyAxis scanAxis = new NumericPropertyAxis(modelScanAxis.Limits, Units.Instance.DistanceUnitType.ChoiceValue, this._currentScanConfiguration.Inspection.InternalPatch.BusinessDataArea.ScanResolution);

			this._configurationBoundDisposables.Add(scanAxis);
			Color scanAxisColor = ColorUtils.GetRulerColorSet(axisType).Color;
			return this.AddDataDisplayAxis(axisType, orientation, scanAxis.Start, scanAxis.Range, modelScanAxis.Zoom, scanAxisColor, direction);
		}

		private bool IsCScanReversed()
		{
			// The configuration's reversal flag is honored only for raster inspections with linear
			// formation and ignored otherwise.
			return this.IsRasterLinearAtZero() && this._currentScanConfiguration.IsCScanReversed.Value;
		}

		private bool IsRasterLinearAtZero()
		{
			return this.IsLinearAtZeroDegree && this.InspectionType.Value == Inspection.InspectionType.Raster;
		}

		private void OnScanIndexPositionPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Outside acquisition, position changes leave the zoomed views alone.
			if (this._currentScanConfiguration.StateMachine.CurrentState != State.Acquisition)
			{
				return;
			}

			this.AdjustIndexAxis();
			this.AdjustScanAxis();
		}

		private void AdjustScanAxis()
		{
			// Acts only when the scan zoom is zoomed and the position unit is a length. For
			// example, a scan position of 120 with a probe scan offset of 5 keeps 125 inside the
			// horizontal axis zoom.
			if (this._currentScanConfiguration.PatchAxisContainer.Scan.Zoom.IsZoomed() && UnitUtils.GetUnitTypeCategory(this._currentScanConfiguration.ScanPosition.Unit) == UnitCategory.Length)
			{
				double probeOffset = this.TargetGroup.SourceProbeAssembly.Value.MechanicalSettings.ScanOffset.Value;
				this.DisplayAxes.DataAxes[this._horizontalAxisType].Zoom.KeepValueInZoom(this._currentScanConfiguration.ScanPosition.Value + probeOffset, 0);
			}
		}

		private void AdjustIndexAxis()
		{
			IInternalInspection inspection = this._currentScanConfiguration.Inspection;

			// Only raster inspections get index following.
			if (inspection.Type.Value != Inspection.InspectionType.Raster)
			{
				return;
			}

			if (this._currentScanConfiguration.PatchAxisContainer.Index.Zoom.IsZoomed() && UnitUtils.GetUnitTypeCategory(this._currentScanConfiguration.IndexPosition.Unit) == UnitCategory.Length)
			{
				double indexPosition = inspection.IndexPosition.Value;
				// Shifts the inspection index position from patch coordinates into the index axis
				// coordinates.
				double indexAxisOffset = this._indexAxis.Start.Value - this._currentScanConfiguration.Inspection.Patch.IndexStart.Value;
				double indexResolution = this._currentScanConfiguration.Inspection.Patch.IndexResolution.Value;

				double halfScanResolution = indexResolution / 2;

				int contextPosition = this.TargetGroup.FormationSettings.Contexts.Value.Count;
				// For example, index position 10, resolution 2, offset 0 and 3 contexts give min 9
				// and max 9 + 4 × 2 = 17, so the window spans one resolution step per context plus
				// one.
				double minZoomPosition = indexPosition - halfScanResolution + indexAxisOffset;
				double maxZoomPosition = minZoomPosition + ((contextPosition + 1) * indexResolution);

				this.DisplayAxes.DataAxes[this._verticalAxisType].Zoom.KeepValuesInZoom(minZoomPosition, maxZoomPosition, 0);
			}
		}

		/// <summary>
		/// Sets the pipeline data source and rebuilds the palette axis, then tells playback the
		/// group's source changed and replays all its C-scans.
		/// </summary>
		private void ConfigureDataSourceAndPlaybackData(IMultiContextCScanDataConfigurator pipelineConfigurator)
		{
			pipelineConfigurator.SetDataSource(this.TargetGroup, this.DataSourceIndex);
			this.RefreshPaletteAxis();
			this._playbackCommandManager.OnCScanDataSourceChanged((int)this.TargetGroup.ID);
			this._playbackCommandManager.PlayAllCscanForOneGroup((int)this.TargetGroup.ID);
		}

		private void RegisterToDataSource()
		{
			// Groups without C-scan data sources get no subscription.
			if (this.TargetGroup.CScanDataSources.Count == 0)
			{
				return;
			}

			this.TargetGroup.CScanDataSources[this.DataSourceIndex].PropertyChanged += this.OnDataSourceChanged;
		}

		private void UnregisterFromDataSource()
		{
			if (this.TargetGroup == null || this.TargetGroup.CScanDataSources.Count == 0)
			{
				return;
			}

			this.TargetGroup.CScanDataSources[this.DataSourceIndex].PropertyChanged -= this.OnDataSourceChanged;
		}

		private void OnDataSourceChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes arriving before the pipeline configuration is applied are ignored.
			if (!this._businessPipelineConfigurator.IsConfigurationApplied)
			{
				return;
			}

			IMultiContextCScanDataConfigurator multiContextCScanDataConfigurator = this._businessPipelineConfigurator.MultiContextCScanData[CScanDisplayPipelineInstanceIndex, this.TargetGroup.ID];
			this.ConfigureDataSourceAndPlaybackData(multiContextCScanDataConfigurator);
			this.RefreshPaletteZoomPanBindings();

			if (this._currentScanConfiguration.StateMachine.CurrentState == State.Acquisition)
			{
				// During acquisition, this group's C-scan data is cleared at the GPU destination
				// after the source switch.
				this._currentScanConfiguration.GpuDestination.Clear(new List<uint> { this.TargetGroup.ID }, GpuDataType.CscanData);
			}
		}

		private void RefreshPaletteAxis()
		{
			// The palette axis is recreated first; its limits then follow the active palette type,
			// and finally its model palette binding is refreshed.
			this.CreatePaletteAxis(this._currentScanConfiguration.PalettesState);

			// Position palette does not have Zero line, when PaletteTypeChanged
			if (this.ActivePaletteType == PaletteType.Position)
			{
				this.UpdatePositionPaletteAxisLimits(this.DisplayAxes);
			}
			else
			{
				this.UpdateAmplitudePaletteAxisLimits(this.DisplayAxes);
			}

			this.UpdatePaletteAxisModelPaletteBinding();
		}

		private void HandleContextCollectionChange(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The axes are rebuilt only when a context change alters the vertical axis type, for
			// example from angle to index. An unchanged type keeps the axes and their cursors.
			if (this.GetVerticalAxisType() == this._verticalAxisType)
			{
				return;
			}

			this.RebuildAxis();
		}

		private Color GetIndexAxisColor()
		{
			// Linear groups use the Index color and other raster groups the VolumetricIndex color;
			// all remaining cases, including a Vpa axis, use the Angle color.
			if (this.IsLinearAtZeroDegree)
			{
				return ColorUtils.GetRulerColorSet(AxisType.Index).Color;
			}

			if (this._currentScanConfiguration.Encoding.InspectionType.Value == Inspection.InspectionType.Raster)
			{
				return ColorUtils.GetRulerColorSet(AxisType.VolumetricIndex).Color;
			}

			return ColorUtils.GetRulerColorSet(AxisType.Angle).Color;
		}

		private AxisType GetScanAxisType()
		{
			// Only non-linear groups whose scan encoder is time get a plain Scan axis; every other
			// case is VolumetricScan.
			if (!this.IsLinearAtZeroDegree && this._currentScanConfiguration.Inspection.IsScanEncoderTime())
			{
				return AxisType.Scan;
			}

			return AxisType.VolumetricScan;
		}

		private AxisType GetIndexAxisType()
		{
			// Raster or linear groups use VolumetricIndex; otherwise the context selector chooses
			// Angle when angle selection is available, else Vpa.
			if (this.InspectionType.Value == Inspection.InspectionType.Raster || this.IsLinearAtZeroDegree)
			{
				return AxisType.VolumetricIndex;
			}
			else
			{
				if (this._observedContextCollection.ContextSelector.IsAngleSelectionAvailable)
				{
					return AxisType.Angle;
				}

				return AxisType.Vpa;
			}
		}

		private AxisType GetVerticalAxisType()
		{
			if (this._isScanAxisHorizontal)
			{
				return this.GetIndexAxisType();
			}

			return this.GetScanAxisType();
		}

		private void RegisterToModelEvents()
		{
			// Each trigger invokes its handler with the new property value; all of them are
			// disposed with _observers on unbind.
			this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this._currentScanConfiguration.ShowCursors, this.UpdateCursorsVisibility));
			this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this._currentScanConfiguration.ShowCursorValues, this.UpdateCursorLabelsVisibility));
			this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.TargetGroup.SourceProbeAssembly.Value.Pulser.MechanicalSettings.SkewAngle, this.OnProbeSkewAngleChanged));
			this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.TargetGroup.AmplitudeSettings.RectificationType, this.OnRectificationTypeChanged));
			this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.TargetGroup.ThicknessSource, this.OnThicknessSourceChanged));
			this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.TargetGroup.ThicknessSettings.ThicknessMinimum, this.OnThicknessMinMaxChanged));
			this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.TargetGroup.ThicknessSettings.ThicknessMaximum, this.OnThicknessMinMaxChanged));
			this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this._currentScanConfiguration.Inspection.Type, this.OnInspectionTypeChanged));
			this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this._currentScanConfiguration.IsCScanReversed, this.OnIsCScanReversedChanged));
			this._currentScanConfiguration.Inspection.ScanEncoderChanged += this.OnScanEncoderChanged;
			// Element aperture is observed only if the group is linear at bind time; a later
			// formation change does not add or remove this trigger.
			if (this.IsLinearAtZeroDegree)
			{
				this._observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(this.TargetGroup.FormationSettings.Linear.Value.ElementAperture, this.OnElementApertureChange));
			}
		}

		private void OnElementApertureChange(int element)
		{
			IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup = this.TargetGroup.BusinessPhasedArrayConventionalGroup;

			this.UpdateScanDisplayOffset(this._currentScanConfiguration.PatchAxisContainer, this.TargetGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning, this._currentScanConfiguration.Inspection.InternalPatch.BusinessDataArea, null, null, phasedArrayConventionalContextGroup.GetBeamScanOffsets);
		}

		private void OnInspectionTypeChanged(Inspection.InspectionType inspectionType)
		{
			this.RebuildAxis();
		}

		private void RebuildAxis()
		{
			// Axes and cursors are removed by their old types before orientation and types are
			// recomputed; existing data cursors are then updated onto the new axes.
			this.UnLinkAndRemoveAxisThenRemoveCursors(this._verticalAxisType);
			this.UnLinkAndRemoveAxisThenRemoveCursors(this._horizontalAxisType);
			this.InitializeAxesAndReferenceMeasurementCursors();
			this.InitializeDataCursors();
		}

		private void OnScanEncoderChanged()
		{
			// Only the horizontal axis is removed and rebuilt here, while both axis types are
			// recomputed from the new encoder.
			this.UnLinkAndRemoveAxisThenRemoveCursors(this._horizontalAxisType);
			this.InitializeAxisTypes();
			this.InitializeHorizontalAxis();
			this.InitializeDataCursors();
		}

		private void InitializeAxisTypes()
		{
			// For example, in a raster inspection with a skew of 90, the scan type goes horizontal
			// and VolumetricIndex vertical; with a skew of 0, they swap.
			AxisType scanAxis = this.GetScanAxisType();
			AxisType indexAxis = this.GetIndexAxisType();

			if (this._isScanAxisHorizontal)
			{
				this._horizontalAxisType = scanAxis;
				this._verticalAxisType = indexAxis;
			}
			else
			{
				this._horizontalAxisType = indexAxis;
				this._verticalAxisType = scanAxis;
			}
		}

		private void OnProbeSkewAngleChanged(double probeSkewAngle)
		{
			// Rebuilds only when the new skew flips the orientation, such as 0 to 90; going from
			// 90 to 270 keeps the axes.
			if (this.GetIsScanAxisHorizontal() == this._isScanAxisHorizontal)
			{
				return;
			}

			this.RebuildAxis();
		}

		private void OnRectificationTypeChanged(RectificationType rectificationType)
		{
			this.RefreshPaletteAxis();
		}

		private void OnThicknessSourceChanged(IThicknessSource thicknessSource)
		{
			// Position or thickness sources reconfigure the pipeline data source and playback;
			// other sources only replay with minimum thickness readings and refresh the palette
			// axis.
			CScanDataSource selectedDataSource = this.TargetGroup.CScanDataSources[this.DataSourceIndex].Value;

			if (selectedDataSource.IsPosition || selectedDataSource.IsThickness)
			{
				IMultiContextCScanDataConfigurator multiContext = this._businessPipelineConfigurator.MultiContextCScanData[CScanDisplayPipelineInstanceIndex, this.TargetGroup.ID];

				this.ConfigureDataSourceAndPlaybackData(multiContext);
			}
			else
			{
				this._playbackCommandManager.PlayAllWithMinimumThicknessReadings();
				this.RefreshPaletteAxis();
			}
		}

		private void OnThicknessMinMaxChanged(double thicknessValue)
		{
			// Shared by the minimum and maximum thickness triggers; the new value itself is not
			// read.
			IMultiContextCScanDataConfigurator multiContext = this._businessPipelineConfigurator.MultiContextCScanData[CScanDisplayPipelineInstanceIndex, this.TargetGroup.ID];

			this.ConfigureDataSourceAndPlaybackData(multiContext);
			this.RefreshPaletteAxis();
		}

		private void OnIsCScanReversedChanged(bool isCScanReversed)
		{
			// Only when reversal can take effect are both axes rebuilt, vertical first, and then
			// VerticalAxisInversionChanged listeners are notified. Orientation is not recomputed
			// here.
			if (this.IsRasterLinearAtZero())
			{
				this.UnLinkAndRemoveAxisThenRemoveCursors(this._verticalAxisType);
				this.UnLinkAndRemoveAxisThenRemoveCursors(this._horizontalAxisType);
				this.InitializeAxisTypes();
				this.InitializeVerticalAxis();
				this.InitializeHorizontalAxis();
				this.InitializeDataCursors();
				this.VerticalAxisInversionChanged?.Invoke();
			}
		}

		private void InitializeAxesAndReferenceMeasurementCursors()
		{
			// Orientation must be known first, because InitializeAxisTypes assigns scan and index
			// types to sides by it.
			this._isScanAxisHorizontal = this.GetIsScanAxisHorizontal();
			this.InitializeAxisTypes();
			this.InitializeHorizontalAxis();
			this.InitializeVerticalAxis();
		}

		private bool GetIsScanAxisHorizontal()
		{
			// Non-raster inspections always place the scan axis horizontally; raster ones depend
			// on the probe skew.
			if (this._currentScanConfiguration.Inspection.Type.Value != Inspection.InspectionType.Raster)
			{
				return true;
			}

			return SkewUtils.IsSkew90Or270(this.ProbeSkewAngle);
		}

		private void InitializeDataCursors()
		{
			// Reference axes are read from the already built data axes before the old
			// two-dimensional cursors are cleared.
			IAxis horizontalDataAxis = this.DisplayAxes.DataAxes[this._horizontalAxisType].ReferenceAxis;
			IAxis verticalDataAxis = this.DisplayAxes.DataAxes[this._verticalAxisType].ReferenceAxis;

			this.ClearAndDisposeTwoDimensionalCursors();

			this.InitializeAxisDataCursor(horizontalDataAxis, verticalDataAxis, Orientation.Horizontal);
			this.InitializeAxisDataCursor(horizontalDataAxis, verticalDataAxis, Orientation.Vertical);
		}

		private void InitializeAxisDataCursor(IAxis horizontalAxis, IAxis verticalAxis, Orientation axisOrientation)
		{
			// Scan axes follow the group's scan data cursor and index axes its index data cursor,
			// which also drops the context cursor. Context axes get the context cursor and drop
			// this orientation's patch cursor.
			AxisType axisType = axisOrientation == Orientation.Horizontal ? this._horizontalAxisType : this._verticalAxisType;

			if (IsScanAxis(axisType))
			{
				INumericProperty<double> scanDataCursorPosition = this.TargetGroup.ScanDataCursor.Position;
				this.InitializeAxisDataCursor(horizontalAxis, verticalAxis, axisOrientation, scanDataCursorPosition, AxisType.Scan);
			}
			else if (IsContextAxis(axisType))
			{
				this.InitializeContextDataCursor(horizontalAxis, verticalAxis);

				if (axisOrientation == Orientation.Horizontal)
				{
					this._horizontalAxisDataCursor = null;
				}
				else
				{
					this._verticalAxisDataCursor = null;
				}
			}
			else
			{
				INumericProperty<double> indexDataCursorPosition = this.TargetGroup.IndexDataCursor.Position;
				this.InitializeAxisDataCursor(horizontalAxis, verticalAxis, axisOrientation, indexDataCursorPosition, AxisType.Index);
				this._contextDataCursor = null;
			}
		}

		private void InitializeAxisDataCursor(IAxis horizontalAxis, IAxis verticalAxis, Orientation axisOrientation, INumericProperty<double> dataCursorPosition, AxisType positionSourceAxisType)
		{
			// Reuses the cursor for this orientation when one exists, updating it in place rather
			// than creating a new one.
			PatchDataCursor patchDataCursor = axisOrientation == Orientation.Horizontal ? this._horizontalAxisDataCursor : this._verticalAxisDataCursor;

			if (patchDataCursor == null)
			{
				// The cursor is given the orientation opposite to the axis it tracks, and that
				// axis is passed as its source.
				patchDataCursor = new PatchDataCursor(
					horizontalAxis,
					verticalAxis,
					this._currentScanConfiguration.Inspection,
					this._currentScanConfiguration.StateMachine,
					axisOrientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal,
					dataCursorPosition,
					axisOrientation == Orientation.Horizontal ? horizontalAxis : verticalAxis,
					positionSourceAxisType);

				if (axisOrientation == Orientation.Horizontal)
				{
					this._horizontalAxisDataCursor = patchDataCursor;
				}
				else
				{
					this._verticalAxisDataCursor = patchDataCursor;
				}
			}
			else
			{
				patchDataCursor.Update(
					horizontalAxis,
					verticalAxis,
					this._currentScanConfiguration.Inspection,
					dataCursorPosition,
					axisOrientation == Orientation.Horizontal ? horizontalAxis : verticalAxis,
					positionSourceAxisType);
			}

			// Re-added each time because InitializeDataCursors cleared the two-dimensional cursors
			// first.
			this.AddTwoDimensionalCursor(patchDataCursor.TwoDimensionalCursor);
		}

		private void InitializeContextDataCursor(IAxis horizontalAxis, IAxis verticalAxis)
		{
			// With a single context, no context cursor is created.
			if (this.TargetGroup.FormationSettings.Contexts.Value.Count == 1)
			{
				this._contextDataCursor = null;
				return;
			}

			// The property and the axis type come from the same selector flag, so an Angle cursor
			// always reads the angle and a Vpa cursor the VPA.
			INumericProperty<double> currentContextNumericProperty = !this._observedContextCollection.ContextSelector.IsAngleSelectionAvailable ? this._observedContextCollection.ContextSelector.CurrentContextVPA : this._observedContextCollection.ContextSelector.CurrentContextAngle;
			AxisType contextAxisType = !this._observedContextCollection.ContextSelector.IsAngleSelectionAvailable ? AxisType.Vpa : AxisType.Angle;

			if (this._contextDataCursor == null)
			{
				// The context cursor always takes the vertical axis as its source.
				this._contextDataCursor = new DataCursor(
					horizontalAxis,
					verticalAxis,
					Orientation.Horizontal,
					currentContextNumericProperty,
					verticalAxis,
					contextAxisType);
			}
			else
			{
				this._contextDataCursor.Update(
					horizontalAxis,
					verticalAxis,
					currentContextNumericProperty,
					verticalAxis,
					contextAxisType);
			}

			this.AddTwoDimensionalCursor(this._contextDataCursor.TwoDimensionalCursor);
		}

		private static bool IsContextAxis(AxisType axisType)
		{
			return axisType == AxisType.Angle || axisType == AxisType.Vpa;
		}

		private static bool IsScanAxis(AxisType axisType)
		{
			return axisType == AxisType.Scan || axisType == AxisType.VolumetricScan;
		}

		/// <summary>
		/// The position pair type depends on whether this side holds the scan axis: that side gets
		/// Scan and the other VolumetricIndex, whatever the actual index axis type is.
		/// </summary>
		private static AxisType GetAxisTypeForCursors(Orientation orientation, bool isScanAxisHorizontal)
		{
			if (orientation == Orientation.Horizontal && isScanAxisHorizontal)
			{
				return AxisType.Scan;
			}

			if (orientation == Orientation.Vertical && !isScanAxisHorizontal)
			{
				return AxisType.Scan;
			}

			return AxisType.VolumetricIndex;
		}
	}
}
