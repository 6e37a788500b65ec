/*
 * Replays recorded cycles from a raw cycle file through the pipeline controller, either the whole
 * file, a clamped scan/index box, or one position per model group. Each entry point first checks
 * that it runs on the owning thread and that playback is available, then sets the
 * PipelineFlowSwitches from the playback filters. Those switches decide which cycle branches and
 * GPU data types are produced, and a playback command is then built over positions taken from
 * DataPlaybackPositions. Whole-file and box replays return an asynchronous command that is tracked
 * in _runningCommands until its dispose callback removes it; point replays run synchronously and
 * reactivate all branches when done. Dispose cancels the tracked commands and drops the data
 * source, so later replay calls fail the availability check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Data;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Utils;
using IActivatable = Minoza.BusinessCore.Utils.IActivatable;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using IDataClearable = Minoza.BusinessCore.Data.IDataClearable;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model;
using Minoza.Model.Inspection;

namespace Minoza.BusinessCore.Playback
{
	internal sealed partial class DataPlayback : IDataPlayback, IDisposable
	{
		/// <summary>
		/// Reads the captured data source, so once Dispose has nulled it this returns an empty
		/// string instead of throwing; the value is only used to label diagnostic scopes and
		/// command debug names.
		/// </summary>
		internal string FileName
		{
			get
			{
				IRawCycleFileDataSource rawCycleFileDataSource = this._rawCycleFileDataSource;
				if (rawCycleFileDataSource == null)
				{
					return string.Empty;
				}
				return rawCycleFileDataSource.RawCycleFile.Name;
			}
		}

		/// <summary>
		/// Dispose invokes this once with this instance and then clears it, so a second Dispose
		/// does not run it again.
		/// </summary>
		public Action<DataPlayback> AdditionalDisposeAction { get; set; }

		/// <summary>
		/// The data source is read from the controller once, here; FileName, IsAvailable and every
		/// command built later use this captured reference. DataPlaybackPositions gets the
		/// encoder-axis lookup, filters, counts and inspection type so it can map scan and index
		/// values to file positions.
		/// </summary>
		public DataPlayback(Func<IStateConstraints> stateConstraintsAccessor, IDiscreteToRealConverter scanPositionConverter, IPipelineController pipelineController, Func<EncoderAxis, int> getIndexForEncoderAxisType, IObservableValue<InspectionType> inspectionType, int scanDataCount, int contextQuantity, IReadOnlyPlaybackFilters playbackFilters, IGpuClearConfiguration gpuClearConfiguration, bool isLinearAtZero)
		{
			this._rawCycleFileDataSource = pipelineController.PipelineDataSource;
			this._pipelineController = pipelineController;
			this._stateConstraintsAccessor = stateConstraintsAccessor;
			this._scanPositionConverter = scanPositionConverter;
			this._inspectionType = inspectionType;
			this._playbackFilters = playbackFilters;
			this._owningThreadValidator = new OwningThreadValidator(0, "Pipeline.DataPlayback");
			this._runningCommands = new List<IPlaybackCommand>();
			this._dataPlaybackPositions = new DataPlaybackPositions(pipelineController, getIndexForEncoderAxisType, inspectionType, contextQuantity, playbackFilters, scanDataCount, isLinearAtZero);
			this._gpuClearConfiguration = gpuClearConfiguration;
		}

		/// <summary>
		/// The order matters: the source is nulled first so that anything called during
		/// cancellation or in the extra dispose action sees the object as disposed, and the extra
		/// action runs last.
		/// </summary>
		public void Dispose()
		{
			this._owningThreadValidator.EnsureCallingThreadIsOwningThread("Dispose", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 93);
			// With the source gone, every later replay call is stopped by IsAvailable with the
			// "disposed" error.
			this._rawCycleFileDataSource = null;
			this.CancelAllRunningCommands();
			Action<DataPlayback> additionalDisposeAction = this.AdditionalDisposeAction;
			if (additionalDisposeAction != null)
			{
				additionalDisposeAction(this);
			}
			this.AdditionalDisposeAction = null;
		}

		/// <summary>
		/// Returns null when playback is unavailable; otherwise returns a command over every file
		/// position. That command's dispose callback is OnAnyExit, so disposing it removes it from
		/// the running list.
		/// </summary>
		public IPlaybackCommand ReplayAll()
		{
			this._owningThreadValidator.EnsureCallingThreadIsOwningThread("ReplayAll", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 104);
			if (!this.IsAvailable())
			{
				return null;
			}
			DiagnosticsLibrary.SendMessage(LevelEnum.Info, "ReplayAll (...)", "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 108);
			IPlaybackCommand result;
			using (DiagnosticSingleton.Instance.Scope("ReplayAll called into the following stream : " + this.FileName, "ReplayAll"))
			{
				// Any pending GPU clear request is applied before the command is created, so the
				// clear reaches the buffers ahead of this replay's data.
				this.CheckForClearDataRequest();
				// Unlike the point replay, which passes NullDataPublisher and no branch, the
				// whole-file replay hands the controller's publisher and cycle-branch activatable
				// to the command.
				IDataPublisher publishedToCallAtTheEnd = this._pipelineController.DataPublisher;
				IActivatable branchToDeactivate = this._pipelineController.CycleBranchActivatable;
				result = this.InternalReplay(this._dataPlaybackPositions.FilePositions, publishedToCallAtTheEnd, branchToDeactivate);
			}
			return result;
		}

		/// <summary>
		/// Returns false only when unavailable or when modelGroupIds is null; otherwise it returns
		/// true, even if no group had data. readingsNoDataReporter is used without a null check, so
		/// it must be non-null whenever a group can lack a cycle at the position.
		/// </summary>
		public bool ReplayAtPosition(double scanPosition, double indexPosition, INoDataReporter readingsNoDataReporter, IEnumerable<uint> modelGroupIds)
		{
			this._owningThreadValidator.EnsureCallingThreadIsOwningThread("ReplayAtPosition", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 122);
			if (!this.IsAvailable())
			{
				return false;
			}
			if (modelGroupIds == null)
			{
				return false;
			}
			// The index coordinate appears in the message only for raster inspection, where a
			// position has both a scan and an index value.
			DiagnosticsLibrary.SendMessage(LevelEnum.Info, this.IsInspectionRaster() ? string.Format("PlayAt ({0:F2}, {1:F2})", scanPosition, indexPosition) : string.Format("PlayAt ({0:F2})", scanPosition), "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 127);
			// Groups with no cycle are gathered here so that their A-scan, S-scan and TFM end data
			// can be cleared in one call after the loop.
			List<uint> noDataFoundForModelGroupIds = new List<uint>();
			foreach (uint modelGroupId in modelGroupIds)
			{
				DataPlaybackPositions.PlayAtPositions positionCollection = this._dataPlaybackPositions.GetPositionCollectionAt(modelGroupId, scanPosition, indexPosition);
				if (!positionCollection.HasCycleAtPosition())
				{
					DiagnosticsLibrary.SendMessage(LevelEnum.Info, this.IsInspectionRaster() ? string.Format("No Data @ Position({0:0.0}, {1:0.0}) --> ReportNoData", scanPosition, indexPosition) : string.Format("No Data @ Position({0:0.0}) --> ReportNoData", scanPosition), "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 138);
					readingsNoDataReporter.ReportNoData(modelGroupId);
					noDataFoundForModelGroupIds.Add(modelGroupId);
					// Even without a full cycle, fast B-scan can be served from a B-scan row
					// position. If no such row exists either, only that group's B-scan data is
					// cleared.
					if (this.PlayAtHandleFastBscan(modelGroupId))
					{
						if (positionCollection.HasBscanRowAtPosition())
						{
							// This turns off both cycle and buffer branches and requests only
							// BscanData for this group, so the replay below refreshes nothing
							// else.
							DataPlayback.FilterPipelineForBscanOnly(this._pipelineController.PipelineFlowSwitches, this._playbackFilters, modelGroupId);
							this.InternalReplaySync(positionCollection.PositionForBscanRow, NullDataPublisher.Instance, modelGroupId);
						}
						else
						{
							this.Clear(modelGroupId, GpuDataType.BscanData);
						}
					}
				}
				else
				{
					// FilterPipeline resets only cycle branches, so buffer branches must be turned
					// off here. Otherwise they would stay active from an earlier
					// ActivateAllBranches and produce buffer data for the point replay.
					this._pipelineController.PipelineFlowSwitches.DeactivateAllBufferBranches();
					DataPlayback.FilterPipeline(this._pipelineController.PipelineFlowSwitches, this._playbackFilters, new uint?(modelGroupId));
					// Blocks until the command finishes. When it is disposed, all branches are
					// reactivated, so the next group in the loop starts from a fully active
					// pipeline before its own filtering.
					this.InternalReplaySync(positionCollection.PositionForCycle, NullDataPublisher.Instance, modelGroupId);
				}
			}
			// S-scan, A-scan and TFM end data are cleared here, but not B-scan, which was handled
			// per group in the loop.
			this.Clear(noDataFoundForModelGroupIds, GpuDataType.AscanData | GpuDataType.SscanData | GpuDataType.TfmEndData);
			return true;
		}

		/// <summary>
		/// Filters are re-applied for all groups even when the file has no descriptors; only the
		/// player reconfiguration is skipped in that case.
		/// </summary>
		public void UpdateGpuConfiguration()
		{
			this._owningThreadValidator.EnsureCallingThreadIsOwningThread("UpdateGpuConfiguration", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 174);
			if (!this.IsAvailable())
			{
				return;
			}
			DataPlayback.FilterPipeline(this._pipelineController.PipelineFlowSwitches, this._playbackFilters, null);
			// A file that holds no cycle yet has no typical descriptor: the player has no
			// configuration to rebuild.
			if (this._rawCycleFileDataSource.RawCycleFile.GetDescriptors().Count == 0)
			{
				return;
			}
			// The player is reconfigured from a cycle shape that has no data, together with the
			// file's patch dimension.
			IRawCycleData positions = this.CreateDatalessCycleWithTypicalDescriptor();
			PositionDimension playbackDimensionAlwaysNotEmpty = this._rawCycleFileDataSource.RawCycleFile.GetPatchSize().Dimension;
			this._rawCycleFileDataSource.FilePlayer.UpdateConfiguration(positions, playbackDimensionAlwaysNotEmpty);
		}

		/// <summary>
		/// A cycle sized by the file's first descriptor, which stands for every cycle of the file;
		/// nothing is read into it.
		/// </summary>
		private IRawCycleData CreateDatalessCycleWithTypicalDescriptor()
		{
			// Index 0 is safe only because UpdateGpuConfiguration returns early when the
			// descriptor list is empty.
			IRawCycleDescriptor typicalDescriptor = this._rawCycleFileDataSource.RawCycleFile.GetDescriptors()[0];
			return new RawCycleDataImpl(RawCycleDescriptorImpl.Factory.CloneFrom(typicalDescriptor));
		}

		/// <summary>
		/// Converts the discrete maximum file position to a real scan value. Unlike the replay
		/// methods, this performs neither the owning-thread check nor the availability check.
		/// </summary>
		public double GetScanOffsetOfLastCycle()
		{
			return this._scanPositionConverter.ToDouble(this._dataPlaybackPositions.GetFileMaxPosition());
		}

		/// <summary>
		/// Wraps the single group in a list; the thread check, the availability check and a null
		/// return on unavailability all come from ReplayBoxForGroups.
		/// </summary>
		public IPlaybackCommand ReplayBoxForCurrentGroup(double scanStart, double scanEnd, double indexStart, double indexEnd, uint modelGroupId, INoDataReporter noDataReporter)
		{
			return this.ReplayBoxForGroups(scanStart, scanEnd, indexStart, indexEnd, new List<uint>
			{
				modelGroupId
			}, noDataReporter);
		}

		/// <summary>
		/// Resets all cycle branches, then enables the branches and PA GPU types that the filters
		/// allow, for one group or for every group in CycleGroupIds. TFM types are always set for
		/// every TFM group whatever modelGroupId is, and buffer branches are never touched.
		/// Example: with modelGroupId 3, only group 3's cycle branches and PA types can be active,
		/// other PA groups request None, yet TFM groups still follow their filters.
		/// </summary>
		internal static void FilterPipeline(PipelineFlowSwitches switches, IReadOnlyPlaybackFilters playbackFilters, uint? modelGroupId = null)
		{
			switches.DeactivateAllCycleBranches();
			if (modelGroupId != null)
			{
				DataPlayback.FilterCycleBranchesForCurrentGroup(switches, playbackFilters, modelGroupId.Value);
			}
			else
			{
				foreach (uint groupId in switches.CycleGroupIds)
				{
					DataPlayback.FilterCycleBranchesForCurrentGroup(switches, playbackFilters, groupId);
				}
			}
			if (modelGroupId != null)
			{
				DataPlayback.FilterGpuPaForGroup(switches, playbackFilters, modelGroupId.Value);
			}
			else
			{
				DataPlayback.FilterGpuPa(switches, playbackFilters);
			}
			DataPlayback.FilterGpuTfm(switches, playbackFilters);
		}

		/// <summary>
		/// Each TFM group's RequestedDataType is rebuilt from None as the OR of six filters. For
		/// example, with only the A-scan and TFM-top filters enabled, it becomes AscanData |
		/// TfmTopData. Unlike the PA path, the result is not intersected with an allowed-type mask.
		/// </summary>
		internal static void FilterGpuTfm(PipelineFlowSwitches switches, IReadOnlyPlaybackFilters playbackFilters)
		{
			// With no GPU configuration or no TFM definition, nothing is changed.
			TfmBufferDefinition tfmBufferDefinition = switches.GpuBufferConfiguration?.TfmBufferDefinition;
			if (tfmBufferDefinition != null)
			{
				foreach (TfmGroupDefinition groupDefinition in tfmBufferDefinition.GroupDefinitions)
				{
					bool forAScan = playbackFilters.AScanPlaybackFilter.IsEnabledForGroup((int)groupDefinition.ModelGroupId);
					bool forTfmEndscan = playbackFilters.TFMEndScanPlaybackFilter.IsEnabledForGroup((int)groupDefinition.ModelGroupId);
					bool forTopTfm = playbackFilters.TFMTopPlaybackFilter.IsEnabledForGroup((int)groupDefinition.ModelGroupId);
					bool forSideTfm = playbackFilters.TFMSidePlaybackFilter.IsEnabledForGroup((int)groupDefinition.ModelGroupId);
					bool forTopGateTfm = playbackFilters.TFMTopGatePlaybackFilter.IsEnabledForGroup((int)groupDefinition.ModelGroupId);
					bool forSideGateTfm = playbackFilters.TFMSideGatePlaybackFilter.IsEnabledForGroup((int)groupDefinition.ModelGroupId);
					GpuDataType requestDataType = GpuDataType.None;
					if (forAScan)
					{
						requestDataType |= GpuDataType.AscanData;
					}
					if (forTfmEndscan)
					{
						requestDataType |= GpuDataType.TfmEndData;
					}
					if (forTopTfm)
					{
						requestDataType |= GpuDataType.TfmTopData;
					}
					if (forSideTfm)
					{
						requestDataType |= GpuDataType.TfmSideData;
					}
					if (forTopGateTfm)
					{
						requestDataType |= GpuDataType.TfmTopGateData;
					}
					if (forSideGateTfm)
					{
						requestDataType |= GpuDataType.TfmSideGateData;
					}
					groupDefinition.RequestedDataType = requestDataType;
				}
			}
		}

		/// <summary>
		/// Only activates branches; it relies on the caller having deactivated all cycle branches
		/// first. Five filters map one-to-one onto branches, and the TFM buffer-scan branch is
		/// enabled when either the top or the side TFM filter is on.
		/// </summary>
		private static void FilterCycleBranchesForCurrentGroup(PipelineFlowSwitches switches, IReadOnlyPlaybackFilters playbackFilters, uint modelGroupId)
		{
			Check(playbackFilters.ReadingsPlaybackFilter, PipelineFlowSwitches.BranchDataType.Readings);
			Check(playbackFilters.AScanPlaybackFilter, PipelineFlowSwitches.BranchDataType.AScan);
			Check(playbackFilters.SScanPlaybackFilter, PipelineFlowSwitches.BranchDataType.SScan);
			Check(playbackFilters.TFMEndScanPlaybackFilter, PipelineFlowSwitches.BranchDataType.TFMEndScan);
			Check(playbackFilters.MinimumThicknessReadingsPlaybackFilter, PipelineFlowSwitches.BranchDataType.MinimumThicknessReadings);
			CheckEither(playbackFilters.TFMTopPlaybackFilter, playbackFilters.TFMSidePlaybackFilter, PipelineFlowSwitches.BranchDataType.TFMBufferScan);

			// The local functions capture switches and modelGroupId, so each call only needs a
			// filter and a branch type.
			void Check(IReadOnlyPlaybackFilter playbackFilter, PipelineFlowSwitches.BranchDataType dataType)
			{
				if (playbackFilter.IsEnabledForGroup((int)modelGroupId))
				{
					switches.ActivateCycleBranchFor(modelGroupId, dataType);
				}
			}

			void CheckEither(IReadOnlyPlaybackFilter firstFilter, IReadOnlyPlaybackFilter secondFilter, PipelineFlowSwitches.BranchDataType dataType)
			{
				if (firstFilter.IsEnabledForGroup((int)modelGroupId) || secondFilter.IsEnabledForGroup((int)modelGroupId))
				{
					switches.ActivateCycleBranchFor(modelGroupId, dataType);
				}
			}
		}

		/// <summary>
		/// Copies the fast-B-scan flag to the PA definition and overwrites the requested type of
		/// every PA group from the filters.
		/// </summary>
		private static void FilterGpuPa(PipelineFlowSwitches switches, IReadOnlyPlaybackFilters playbackFilters)
		{
			PaBufferDefinition paBufferDefinition = switches.GpuBufferConfiguration?.PaBufferDefinition;
			if (paBufferDefinition != null)
			{
				paBufferDefinition.UseFastBscan = playbackFilters.BscanPlaybackFilter.UseFastBscan;
				foreach (PaGroupDefinition groupDefinition in paBufferDefinition.GroupDefinitions)
				{
					GpuDataType requestDataType = DataPlayback.FilterToGpuDataType(groupDefinition, playbackFilters);
					groupDefinition.RequestedDataType = requestDataType;
				}
			}
		}

		/// <summary>
		/// Same as FilterGpuPa, except that every group other than modelGroupId is set to None, so
		/// only that group's PA data is requested.
		/// </summary>
		private static void FilterGpuPaForGroup(PipelineFlowSwitches switches, IReadOnlyPlaybackFilters playbackFilters, uint modelGroupId)
		{
			PaBufferDefinition paBufferDefinition = switches.GpuBufferConfiguration?.PaBufferDefinition;
			if (paBufferDefinition != null)
			{
				paBufferDefinition.UseFastBscan = playbackFilters.BscanPlaybackFilter.UseFastBscan;
				foreach (PaGroupDefinition groupDefinition in paBufferDefinition.GroupDefinitions)
				{
					GpuDataType requestedDataType = GpuDataType.None;
					if (groupDefinition.ModelGroupId == modelGroupId)
					{
						requestedDataType = DataPlayback.FilterToGpuDataType(groupDefinition, playbackFilters);
					}
					groupDefinition.RequestedDataType = requestedDataType;
				}
			}
		}

		/// <summary>
		/// Turns off both branch sets and requests BscanData for the given group and None for the
		/// other PA groups. TFM requests are left as they were.
		/// </summary>
		private static void FilterPipelineForBscanOnly(PipelineFlowSwitches switches, IReadOnlyPlaybackFilters playbackFilters, uint modelGroupId)
		{
			switches.DeactivateAllBufferBranches();
			switches.DeactivateAllCycleBranches();
			PaBufferDefinition paBufferDefinition = switches.GpuBufferConfiguration?.PaBufferDefinition;
			if (paBufferDefinition != null)
			{
				paBufferDefinition.UseFastBscan = playbackFilters.BscanPlaybackFilter.UseFastBscan;
				foreach (PaGroupDefinition groupDefinition in paBufferDefinition.GroupDefinitions)
				{
					GpuDataType requestedDataType = (groupDefinition.ModelGroupId == modelGroupId) ? GpuDataType.BscanData : GpuDataType.None;
					groupDefinition.RequestedDataType = requestedDataType;
				}
			}
		}

		/// <summary>
		/// True only when fast B-scan is on, the B-scan filter is enabled for the group, a PA
		/// definition exists, and that group's PA entry allows BscanData. Any failing step returns
		/// false.
		/// </summary>
		private bool PlayAtHandleFastBscan(uint modelGroupId)
		{
			if (!this._playbackFilters.BscanPlaybackFilter.UseFastBscan)
			{
				return false;
			}
			if (!this._playbackFilters.BscanPlaybackFilter.IsEnabledForGroup((int)modelGroupId))
			{
				return false;
			}
			PaBufferDefinition paBufferDefinition = this._pipelineController.PipelineFlowSwitches.GpuBufferConfiguration?.PaBufferDefinition;
			if (paBufferDefinition == null)
			{
				return false;
			}
			PaGroupDefinition paGroupDefinition = DataPlayback.FindPaBufferDefinitionForModelGroupId(paBufferDefinition, modelGroupId);
			return paGroupDefinition != null && (paGroupDefinition.AllowedDataTypeMask & GpuDataType.BscanData) != GpuDataType.None;
		}

		/// <summary>
		/// Every real command reads from the data source captured at construction.
		/// </summary>
		private IPlaybackCommand CreatePlaybackCommand(IPositionCollection positions, IDataPublisher publishedToCallAtTheEnd, IActivatable branchToDeactivate, string debugName)
		{
			return new X3FilePlaybackCommand(this._rawCycleFileDataSource, positions, publishedToCallAtTheEnd, branchToDeactivate, debugName);
		}

		/// <summary>
		/// The dispose callback is detached first so that OnAnyExit does not run. It would remove
		/// items from _runningCommands while this loop enumerates it, which throws, and it would
		/// also clear the soft process definitions.
		/// </summary>
		private void CancelAllRunningCommands()
		{
			foreach (IPlaybackCommand playbackCommand in this._runningCommands)
			{
				playbackCommand.AdditionalActionOnDispose = null;
				playbackCommand.Cancel();
				playbackCommand.Dispose();
			}
			this._runningCommands.Clear();
		}

		/// <summary>
		/// Controller data is cleared before the positions are computed. Positions are clamped by
		/// DataPlaybackPositions, and an empty result still yields a command.
		/// </summary>
		private IPlaybackCommand ReplayBoxForGroups(double scanStart, double scanEnd, double indexStart, double indexEnd, ICollection<uint> groupIds, INoDataReporter noDataReporter = null)
		{
			this._owningThreadValidator.EnsureCallingThreadIsOwningThread("ReplayBoxForGroups", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 396);
			if (!this.IsAvailable())
			{
				return null;
			}
			IPlaybackCommand result;
			using (DiagnosticSingleton.Instance.Scope(string.Format("{0}(scanStart:{1}, scanEnd:{2}, indexStart:{3}, indexEnd:{4}) called into the following stream : {5}", new object[]
			{
				"ReplayBoxForCurrentGroup",
				scanStart,
				scanEnd,
				indexStart,
				indexEnd,
				this.FileName
			}), "ReplayBoxForGroups"))
			{
				IDataClearable dataClearable = this._pipelineController.DataClearable;
				if (dataClearable != null)
				{
					dataClearable.ClearData();
				}
				IDataPublisher publishedToCallAtTheEnd = this._pipelineController.DataPublisher;
				IActivatable branchToDeactivate = this._pipelineController.CycleBranchActivatable;
				IPositionCollection boxPositions = this._dataPlaybackPositions.GetClampedBoxPositionsForGroups(scanStart, scanEnd, indexStart, indexEnd, groupIds);
				// A null collection skips the report. An empty one reports no data for the first
				// group only, and FirstOrDefault yields 0 when groupIds is empty.
				if (boxPositions != null && boxPositions.Count == 0 && noDataReporter != null)
				{
					noDataReporter.ReportNoDataInBox(groupIds.FirstOrDefault<uint>());
				}
				result = this.InternalReplay(boxPositions, publishedToCallAtTheEnd, branchToDeactivate);
			}
			return result;
		}

		/// <summary>
		/// The constraint check comes first and is silent; the remaining checks each log an error.
		/// The null check must come before any RawCycleFile access, and a running player rejects a
		/// second overlapping replay.
		/// </summary>
		private bool IsAvailable()
		{
			if (this._stateConstraintsAccessor().GetConstraint(ConstraintField.DataPlayback) != Constraint.Enabled)
			{
				return false;
			}
			if (this._rawCycleFileDataSource == null)
			{
				DiagnosticsLibrary.SendMessage(LevelEnum.Error, "Object is disposed and should not be used.", "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 434);
				return false;
			}
			if (!this._rawCycleFileDataSource.RawCycleFile.IsOpen)
			{
				DiagnosticsLibrary.SendMessage(LevelEnum.Error, "RawCycleFile is currently not open.", "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 440);
				return false;
			}
			if (this._rawCycleFileDataSource.FilePlayer == null)
			{
				DiagnosticsLibrary.SendMessage(LevelEnum.Error, "FilePlayer not created yet.", "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 446);
				return false;
			}
			if (this._rawCycleFileDataSource.FilePlayer.Running)
			{
				DiagnosticsLibrary.SendMessage(LevelEnum.Error, "A playback transaction is already running.", "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 452);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true without creating a command when the switches produce nothing, after
		/// restoring all branches. Otherwise it returns the result of Wait. The command is not
		/// added to _runningCommands, so Dispose never cancels it; it is always finished by the end
		/// of the using block.
		/// </summary>
		private bool InternalReplaySync(IPositionCollection positions, IDataPublisher publishedToCallAtTheEnd, uint modelGroupId)
		{
			if (!this._pipelineController.PipelineFlowSwitches.WillAnyDataBeProduced())
			{
				this.ReactivateCycleBranchAndFlow();
				return true;
			}
			DiagnosticsLibrary.SendMessage(LevelEnum.Debug, string.Format("PipelineFlowSwitches activation for modelGroupId {0}:", modelGroupId), "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 471);
			DataPlayback.SendMessagePipelineDataTypeProduced(this._pipelineController.PipelineFlowSwitches);
			bool result;
			using (IPlaybackCommand playbackCommand = this.CreatePlaybackCommand(positions, publishedToCallAtTheEnd, null, string.Format("Playback command index {0} : source stream {1}", this._runningCommands.Count, this.FileName)))
			{
				// Set before Wait so that disposal at the end of the using block undoes the
				// per-group filtering whether Wait succeeds or not.
				playbackCommand.AdditionalActionOnDispose = delegate(IPlaybackCommand command)
				{
					this.ReactivateCycleBranchAndFlow();
				};
				result = playbackCommand.Wait();
			}
			return result;
		}

		/// <summary>
		/// Re-applies the filters for all groups, replacing any per-group filtering left by a point
		/// replay. When nothing would be produced, an already completed EmptyPlaybackCommand is
		/// returned, so callers always get a command, and it is tracked the same way.
		/// </summary>
		private IPlaybackCommand InternalReplay(IPositionCollection positions, IDataPublisher publishedToCallAtTheEnd, IActivatable branchToDeactivate)
		{
			DataPlayback.FilterPipeline(this._pipelineController.PipelineFlowSwitches, this._playbackFilters, null);
			IPlaybackCommand playbackCommand;
			if (this._pipelineController.PipelineFlowSwitches.WillAnyDataBeProduced())
			{
				DiagnosticsLibrary.SendMessage(LevelEnum.Debug, "PipelineFlowSwitches activation:", "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 494);
				DataPlayback.SendMessagePipelineDataTypeProduced(this._pipelineController.PipelineFlowSwitches);
				// The debug name numbers the command by how many commands are currently tracked.
				playbackCommand = this.CreatePlaybackCommand(positions, publishedToCallAtTheEnd, branchToDeactivate, string.Format("Playback command index {0} : source stream {1}", this._runningCommands.Count, this.FileName));
			}
			else
			{
				playbackCommand = new DataPlayback.EmptyPlaybackCommand();
			}
			playbackCommand.AdditionalActionOnDispose = new Action<IPlaybackCommand>(this.OnAnyExit);
			this._runningCommands.Add(playbackCommand);
			return playbackCommand;
		}

		/// <summary>
		/// Does nothing without a clear configuration or when no clear is needed. The clear-all
		/// variant also resets scrolling, otherwise only the listed groups are cleared. The
		/// IsClearNeeded flag is only read here, never reset.
		/// </summary>
		private void CheckForClearDataRequest()
		{
			if (this._gpuClearConfiguration == null)
			{
				return;
			}
			if (this._gpuClearConfiguration.IsClearNeeded)
			{
				if (this._gpuClearConfiguration.IsClearAllAndResetScrolling)
				{
					this.ClearAllAndResetScrolling(this._gpuClearConfiguration.ClearDataType);
					return;
				}
				this.Clear(this._gpuClearConfiguration.GroupIds, this._gpuClearConfiguration.ClearDataType);
			}
		}

		/// <summary>
		/// Wraps the single id in an array for the list overload.
		/// </summary>
		private void Clear(uint modelGroupId, GpuDataType clearDataType)
		{
			this.Clear(new uint[]
			{
				modelGroupId
			}, clearDataType);
		}

		/// <summary>
		/// Silently does nothing when the pipeline has no GPU buffer configuration.
		/// </summary>
		private void Clear(IReadOnlyList<uint> modelGroupIds, GpuDataType clearDataType)
		{
			GpuBufferConfiguration gpuBufferConfiguration = this._pipelineController.PipelineFlowSwitches.GpuBufferConfiguration;
			if (gpuBufferConfiguration == null)
			{
				return;
			}
			gpuBufferConfiguration.Destination.Clear(modelGroupIds, clearDataType);
		}

		/// <summary>
		/// Clears the requested types for all groups, then resets scrolling for HistoricalData
		/// only, whatever clearDataType is.
		/// </summary>
		private void ClearAllAndResetScrolling(GpuDataType clearDataType)
		{
			GpuBufferConfiguration gpuBufferConfiguration = this._pipelineController.PipelineFlowSwitches.GpuBufferConfiguration;
			if (gpuBufferConfiguration == null)
			{
				return;
			}
			gpuBufferConfiguration.Destination.ClearAll(clearDataType);
			gpuBufferConfiguration.Destination.ResetScrolling(GpuDataType.HistoricalData);
		}

		private bool IsInspectionRaster()
		{
			return this._inspectionType.Value == InspectionType.Raster;
		}

		/// <summary>
		/// A type is requested only when its filter is enabled for the group and the group's
		/// allowed mask has the flag. For example, with the S-scan and B-scan filters on but a mask
		/// allowing only SscanData, the result is SscanData. The local variable collects all four
		/// types despite its name.
		/// </summary>
		private static GpuDataType FilterToGpuDataType(PaGroupDefinition paGroupDefinition, IReadOnlyPlaybackFilters playbackFilters)
		{
			GpuDataType bscanMerged = GpuDataType.None;
			bool forSScan = playbackFilters.SScanPlaybackFilter.IsEnabledForGroup((int)paGroupDefinition.ModelGroupId);
			bool forCscan = playbackFilters.CscanPlaybackFilter.IsEnabledForGroup((int)paGroupDefinition.ModelGroupId);
			bool forBscan = playbackFilters.BscanPlaybackFilter.IsEnabledForGroup((int)paGroupDefinition.ModelGroupId);
			bool forBscanMerged = playbackFilters.BscanMergedPlaybackFilter.IsEnabledForGroup((int)paGroupDefinition.ModelGroupId);
			if (forSScan && paGroupDefinition.AllowedDataTypeMask.HasFlag(GpuDataType.SscanData))
			{
				bscanMerged |= GpuDataType.SscanData;
			}
			if (forCscan && paGroupDefinition.AllowedDataTypeMask.HasFlag(GpuDataType.CscanData))
			{
				bscanMerged |= GpuDataType.CscanData;
			}
			if (forBscan && paGroupDefinition.AllowedDataTypeMask.HasFlag(GpuDataType.BscanData))
			{
				bscanMerged |= GpuDataType.BscanData;
			}
			if (forBscanMerged && paGroupDefinition.AllowedDataTypeMask.HasFlag(GpuDataType.BscanMerged))
			{
				bscanMerged |= GpuDataType.BscanMerged;
			}
			return bscanMerged;
		}

		/// <summary>
		/// True when either B-scan bit is set; this decides whether the fast/slow note is logged.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static bool HasAnyBscan(GpuDataType gpuData)
		{
			return (gpuData & (GpuDataType.BscanData | GpuDataType.BscanMerged)) != GpuDataType.None;
		}

		/// <summary>
		/// Does nothing unless debug logging is enabled, so this tracing costs nothing otherwise;
		/// null switches are tolerated at every step.
		/// </summary>
		private static void SendMessagePipelineDataTypeProduced(PipelineFlowSwitches pipelineFlowSwitches)
		{
			if (!DebugOptions.LogMessageEnabled)
			{
				return;
			}
			DataPlayback.SendMessageOldPipelineDataProduced("Cycle", pipelineFlowSwitches?.GetCycleBranchesDataProduced());
			DataPlayback.SendMessageOldPipelineDataProduced("Buffer", pipelineFlowSwitches?.GetBufferBranchesDataProduced());
			DataPlayback.SendMessageNewPaPipelineDataProduced((pipelineFlowSwitches != null) ? pipelineFlowSwitches.GpuBufferConfiguration?.PaBufferDefinition : null);
			DataPlayback.SendMessageNewTfmPipelineDataProduced((pipelineFlowSwitches != null) ? pipelineFlowSwitches.GpuBufferConfiguration?.TfmBufferDefinition : null);
		}

		/// <summary>
		/// Lists each (group id, data type) pair of the cycle or buffer branches that will produce
		/// data.
		/// </summary>
		private static void SendMessageOldPipelineDataProduced(string branchName, IReadOnlyList<ValueTuple<uint, GpuDataType>> oldPipelineDataProduced)
		{
			if (oldPipelineDataProduced == null)
			{
				return;
			}
			foreach (ValueTuple<uint, GpuDataType> item in oldPipelineDataProduced)
			{
				DataPlayback.SendMessageOldPipelineDataType(branchName, item.Item1, item.Item2);
			}
		}

		/// <summary>
		/// The fast/slow B-scan note is added only for groups that request some B-scan type; other
		/// groups log without it.
		/// </summary>
		private static void SendMessageNewPaPipelineDataProduced(PaBufferDefinition paBufferDefinition)
		{
			if (paBufferDefinition == null)
			{
				return;
			}
			foreach (PaGroupDefinition groupDescriptor in paBufferDefinition.GroupDefinitions)
			{
				bool? useFastBscan = null;
				if (DataPlayback.HasAnyBscan(groupDescriptor.RequestedDataType))
				{
					useFastBscan = new bool?(paBufferDefinition.UseFastBscan);
				}
				DataPlayback.SendMessagePaGroupDataType(groupDescriptor, useFastBscan);
			}
		}

		private static void SendMessageNewTfmPipelineDataProduced(TfmBufferDefinition tfmBufferDefinition)
		{
			if (tfmBufferDefinition == null)
			{
				return;
			}
			foreach (TfmGroupDefinition groupDescriptor in tfmBufferDefinition.GroupDefinitions)
			{
				DataPlayback.SendMessageTfmGroupDataType(groupDescriptor);
			}
		}

		private static void SendMessageOldPipelineDataType(string branchName, uint groupModelId, GpuDataType dataTypeMask)
		{
			DiagnosticsLibrary.SendMessage(LevelEnum.Debug, string.Format(" - Old pipeline(s) {0} branches = group ModelId: {1}, DataType: {2}", branchName, groupModelId, dataTypeMask), "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 628);
		}

		private static void SendMessagePaGroupDataType(PaGroupDefinition groupDescriptor, bool? useFastBscan = null)
		{
			DataPlayback.SendMessage("PA", groupDescriptor.ModelGroupId, groupDescriptor.GroupProgrammingIndex, groupDescriptor.Enable, groupDescriptor.RequestedDataType, useFastBscan);
		}

		private static void SendMessageTfmGroupDataType(TfmGroupDefinition groupDescriptor)
		{
			DataPlayback.SendMessage("TFM", groupDescriptor.ModelGroupId, groupDescriptor.GroupProgrammingIndex, groupDescriptor.Enable, groupDescriptor.RequestedDataType, null);
		}

		/// <summary>
		/// The programming group index goes in brackets and the model id after it; the B-scan
		/// suffix appears only when useFastBscan has a value.
		/// </summary>
		private static void SendMessage(string paOrTfm, uint modelGroupId, uint programmingGroupIndex, bool enabled, GpuDataType dataTypeMask, bool? useFastBscan = null)
		{
			if (useFastBscan != null)
			{
				string bscanType = (useFastBscan.Value ? "fast" : "slow");
				DiagnosticsLibrary.SendMessage(LevelEnum.Debug, string.Format(" - {0} Group[{1}] = ModelId: {2}, Enabled: {3}, DataType: {4} (with {5} bscan)", new object[]
				{
					paOrTfm,
					programmingGroupIndex,
					modelGroupId,
					enabled,
					dataTypeMask,
					bscanType
				}), "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 641);
				return;
			}
			DiagnosticsLibrary.SendMessage(LevelEnum.Debug, string.Format(" - {0} Group[{1}] = ModelId: {2}, Enabled: {3}, DataType: {4}", new object[]
			{
				paOrTfm,
				programmingGroupIndex,
				modelGroupId,
				enabled,
				dataTypeMask
			}), "", "e:\\sr\\workspace\\b_freedom_mxu_zip_wrp_packages\\Components\\Business\\Source\\BusinessCore\\Playback\\DataPlayback.cs", 645);
		}

		/// <summary>
		/// Linear search that returns the first group with a matching model id, or null when there
		/// is none.
		/// </summary>
		private static PaGroupDefinition FindPaBufferDefinitionForModelGroupId(PaBufferDefinition paBufferDefinition, uint modelGroupId)
		{
			foreach (PaGroupDefinition groupDefinition in paBufferDefinition.GroupDefinitions)
			{
				if (groupDefinition.ModelGroupId == modelGroupId)
				{
					return groupDefinition;
				}
			}
			return null;
		}

		/// <summary>
		/// Used after synchronous point replays to undo their per-group branch filtering.
		/// </summary>
		private void ReactivateCycleBranchAndFlow()
		{
			this._pipelineController.PipelineFlowSwitches.ActivateAllBranches();
		}

		/// <summary>
		/// Dispose callback of tracked commands. Removing an item that is not in the list is a
		/// no-op, and soft process definitions are cleared when a soft configuration exists.
		/// </summary>
		private void OnAnyExit(IPlaybackCommand adapter)
		{
			this._runningCommands.Remove(adapter);
			var softProcessConfiguration = this._pipelineController.PipelineFlowSwitches.SoftProcessConfiguration;
			if (softProcessConfiguration == null)
			{
				return;
			}
			softProcessConfiguration.ClearDefinitions();
		}

		/// <summary>
		/// Invoked on every IsAvailable call, so availability follows the current state rather than
		/// the state at construction.
		/// </summary>
		private readonly Func<IStateConstraints> _stateConstraintsAccessor;

		private readonly IDiscreteToRealConverter _scanPositionConverter;

		/// <summary>
		/// Holds only asynchronous commands from InternalReplay; synchronous point replays are
		/// never added.
		/// </summary>
		private readonly List<IPlaybackCommand> _runningCommands;

		private readonly DataPlaybackPositions _dataPlaybackPositions;

		private readonly OwningThreadValidator _owningThreadValidator;

		private readonly IObservableValue<InspectionType> _inspectionType;

		private readonly IPipelineController _pipelineController;

		private readonly IReadOnlyPlaybackFilters _playbackFilters;

		/// <summary>
		/// The only mutable reference field; it is null after Dispose, which IsAvailable and
		/// FileName both test.
		/// </summary>
		private IRawCycleFileDataSource _rawCycleFileDataSource;

		/// <summary>
		/// May be null, in which case CheckForClearDataRequest does nothing.
		/// </summary>
		private readonly IGpuClearConfiguration _gpuClearConfiguration;

		/// <summary>
		/// Stands in for a replay that would produce nothing: it reports Completed, Wait returns
		/// true, and the cancel methods do nothing. Dispose runs the callback once and then clears
		/// it, so the running list is still cleaned up.
		/// </summary>
		private sealed class EmptyPlaybackCommand : IPlaybackCommand, IDisposable
		{
			public bool IsDisposed { get; private set; }

			public CommandStatus Status
			{
				get
				{
					return CommandStatus.Completed;
				}
			}

			public Action<IPlaybackCommand> AdditionalActionOnDispose { get; set; }

			public void Cancel()
			{
			}

			public void Dispose()
			{
				Action<IPlaybackCommand> additionalActionOnDispose = this.AdditionalActionOnDispose;
				if (additionalActionOnDispose != null)
				{
					additionalActionOnDispose(this);
				}
				this.AdditionalActionOnDispose = null;
				this.IsDisposed = true;
			}

			public void RequestCancel()
			{
			}

			public bool Wait()
			{
				return true;
			}
		}
	}
}
