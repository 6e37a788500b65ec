using BaseUtil.Net.Value;
using Minoza.DataComponent;
using Minoza.Model;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Mechanical;
using Size = Minoza.DataComponent.RawCycleStream.Size;

namespace Minoza.BusinessCore.DataArea
{
	/// <summary>
	/// Access to modify the DataArea properties to match the hardware capabilities.
	/// </summary>
	/// <remarks>These members are not supposed to be used by the final user.</remarks>
	internal interface IInternalDataFileArea: IDataAreaIndexResolutionSetter,IDataAreaWithPlayback, IDataArea
	{
		/// <summary>
		/// Sets the maximum and minimum available resolution for the <see cref="IDataAreaWithPlayback.ResolutionSelection">ScanResolution</see> selection in a set of thresholds.
		/// </summary>
		/// <param name="minimum">Minimum of the available resolution thresholds.</param>
		/// <param name="maximum">Maximum of the available resolution thresholds.</param>
		void SetScanResolutionBoundaries(double minimum, double maximum);

		/// <summary>
		/// Reset the <see cref="IDataAreaWithPlayback.ResolutionSelection">ScanResolution</see> selection to its initial state.
		/// </summary>
		void ResetScanResolutionBoundaries();

		/// <summary>
		/// Sets the maximum and minimum available resolution for the <see cref="IDataAreaIndexResolutionSetter.IndexResolutionParameters">IndexResolution</see> in a set of thresholds.
		/// </summary>
		/// <param name="minimum">Minimum of the available resolution thresholds.</param>
		/// <param name="maximum">Maximum of the available resolution thresholds.</param>
		void SetIndexResolutionBoundaries(double minimum, double maximum);

		/// <summary>
		/// Reset the <see cref="IDataAreaIndexResolutionSetter.IndexResolutionParameters">IndexResolution</see> to its initial state.
		/// </summary>
		void ResetIndexResolutionBoundaries();

		/// <summary>
		/// Sets the resolution and encoder type of the index axis.
		/// </summary>
		/// <param name="resolution">The index axis resolution.</param>
		/// <param name="encoderType">The index axis encoder type.</param>
		void SetIndexEncoder(double resolution, EncoderType encoderType);

		/// <summary>
		/// Sets the source data stream for this DataArea.
		/// </summary>
		/// <param name="sourceDataStream">Source data stream used to calculate the area memory usage.</param>
		/// <remarks>It is required to set the source dat stream prior to use any raw cycle write operation like <see cref="IDataFileArea.ResizeStream"/> or <see cref="IDataFileArea.WriteAcquisitionTime"/> for example.</remarks>
		void SetDataSource(IRawCycleSourceStream sourceDataStream);

		/// <summary>
		/// Resize the underlying raw cycle file to match the mathematical required size in bytes.
		/// </summary>
		/// <remarks><para>It is required to set the source dat stream prior to use any raw cycle write operation like <see cref="IDataFileArea.ResizeStream"/> or <see cref="IDataFileArea.WriteAcquisitionTime"/> for example.</para>
		/// <para>It is also required to set a <see cref="RawCycleFile"/> instance.</para></remarks>
		void MatchRawCycleFileSizeToArea();

		/// <summary>
		/// Resize the current raw cycle file to a new size.
		/// </summary>
		/// <param name="newSize">Patch size to write in the provided raw cycle file.</param>
		/// <remarks>It is required to set the source dat stream prior to use any raw cycle write operation like <see cref="IDataFileArea.ResizeStream"/> or <see cref="IDataFileArea.WriteAcquisitionTime"/> for example.
		/// It is also required to set a <see cref="RawCycleFile"/> instance.</remarks>
		void ResizePatch(Size newSize);

		/// <summary>
		/// Gets or sets the current raw cycle file instance used to manipulate cycles from the disk.
		/// </summary>
		IRawCycleFile RawCycleFile { get; set;  }

		/// <summary>
		/// Gets the current inspection type setting.
		/// </summary>
		InspectionType InspectionType { get; }

		/// <summary>
		/// Gets or sets the handler to use in order to resolve/retrieve the configuration tree during a resize file process. 
		/// </summary>
		DataStreamCapacityErrorHandler.ConfigurationTreeRetrieverHandler ConfigurationTreeRetriever { get; set; }

		/// <summary>
		/// Interrupts current scan stream size close job & notify configuration tree retriever an inspection type change has occured.
		/// </summary>
		/// <param name="inspectionType">Current inspection type.</param>
		void InspectionTypeChanged( InspectionType inspectionType );

		/// <summary>
		/// Registers an axis change listener allowing other dependent objects to be informed of a change that affect the scan axis.
		/// </summary>
		void RegisterScanAxisChangeListener( AxisChangeListener axisChangeListener );

		/// <summary>
		/// Registers an axis change listener allowing other dependent objects to be informed of a change that affect the index axis.
		/// </summary>
		void RegisterIndexAxisChangeListener( AxisChangeListener axisChangeListener );

		/// <summary>
		/// Provides the data area tool with mean to access the pipeline and inspection type information.
		/// </summary>
		void InitializePipelineTools( IPipelineController pipelineController, IObservableValue<InspectionType> inspectionType );

		/// <summary>
		/// Raises the hard disk space status changed event to notify about the space available on disk.
		/// </summary>
		/// <param name="status">Current hard disk space status.</param>
		void RaiseHardDiskSpaceStatusChanged( HardDiskSpaceStatus status );
	}
}
