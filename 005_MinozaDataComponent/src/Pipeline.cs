using System;
using System.Collections.Generic;
using Minoza.DataComponent.GraphTheory;
using Minoza.DataComponent.ProcessConfiguration;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Where a pipeline delivers its data.
    /// </summary>
    public interface IDataDestination : IDescriptable
    {
    }

    /// <summary>
    /// A destination that receives the processed cycles of a pipeline.
    /// </summary>
    public interface IWritableDataDestination : IDataDestination
    {
        bool NeedNormalizedData { get; }

        void WriteTo(ICycleData cycleData);
    }

    /// <summary>
    /// A destination that stores raw cycles one after the other.
    /// </summary>
    public interface IRawCycleDataDestinationLinear : IDataDestination
    {
    }

    /// <summary>
    /// A part of a pipeline that can show its inner structure.
    /// </summary>
    public interface IPipelineSchematics
    {
        IDirectedGraph<PipelineNode> GetTreeStructure();
    }

    /// <summary>
    /// A node of a pipeline's structure: the object doing the work and flags telling its role.
    /// </summary>
    public class PipelineNode
    {
        public PipelineNode(object node, uint typeMask)
        {
            Node = node;
            TypeMask = typeMask;
        }

        public object Node { get; }

        public uint TypeMask { get; }
    }

    /// <summary>
    /// A destination that reports the timings of its cycles.
    /// </summary>
    public interface ICvsTimingsProvider
    {
    }

    public class AmplitudeMultiplierEventArgs : EventArgs
    {
        public AmplitudeMultiplierEventArgs(int amplitudeMultiplier)
        {
            AmplitudeMultiplier = amplitudeMultiplier;
        }

        public int AmplitudeMultiplier { get; }
    }

    /// <summary>
    /// Receives the raw cycles a source pushes.
    /// </summary>
    public interface IRawCycleDataSourceCallBack
    {
        void Push(PushParameter parameters, RawData.IRawCycleData rawCycle);
    }

    /// <summary>
    /// A source of raw cycles: an acquisition or a file being played.
    /// </summary>
    public interface IRawCycleDataSource : IDisposable, IDescriptable
    {
        bool IsRunning();

        void SetCallBack(IRawCycleDataSourceCallBack callBack);

        void Start();

        void Stop();
    }

    /// <summary>
    /// A source of raw cycles read from a file.
    /// </summary>
    public interface IRawCycleFileDataSource : IRawCycleDataSource
    {
        IRawCycleFile RawCycleFile { get; }

        IFilePlayerAsync FilePlayer { get; }

        IPositionCollection CreatePositionCollection(IReadOnlyList<Position> positions);

        IPositionCollection CreateBoxPositionCollection(Position fromPosition, Position toPosition);
    }

    /// <summary>
    /// What a file player tells about the cycles it pushes: whether it plays a single position
    /// and how many cycles the current bunch holds.
    /// </summary>
    public class PushParameter
    {
        public PushParameter(bool isPlayAt, int cycleQuantityInBunch)
        {
            IsPlayAt = isPlayAt;
            CycleQuantityInBunch = cycleQuantityInBunch;
        }

        public bool IsPlayAt { get; }

        public int CycleQuantityInBunch { get; }
    }

    /// <summary>
    /// The data source an acquisition unit hands out.
    /// </summary>
    public interface IAcquisitionUnitSource : IDataSource
    {
    }

    /// <summary>
    /// Read-only view of a block of data laid out in three dimensions.
    /// </summary>
    public interface IReadOnlyMemoryCube<T> where T : struct
    {
    }

    /// <summary>
    /// The configuration a pipeline is built from: its source, then the stages chained after it.
    /// </summary>
    public class ConfigurationTree
    {
        public ConfigurationTree(DataSourceConfiguration source)
        {
            Source = source ?? throw new ArgumentNullException(nameof(source));
        }

        public DataSourceConfiguration Source { get; }
    }

    /// <summary>
    /// A queue that hands the cycles of one pipeline over to another.
    /// </summary>
    public class PipelineConnectionQueueConfiguration : IDataDestination
    {
        public enum DequeueFrequency
        {
            Unknown,
            LowSpeed,
            EndOfTree,
            Drop,
        }

        public PipelineConnectionQueueConfiguration(string queueName, DequeueFrequency frequency)
        {
            QueueName = queueName;
            Frequency = frequency;
        }

        public string QueueName { get; }

        public DequeueFrequency Frequency { get; }

        public ISerializableDescription GetDescription()
        {
            return new SerializableDescription(nameof(PipelineConnectionQueueConfiguration),
                new Dictionary<string, IReadOnlyCollection<string>>
                {
                    { nameof(QueueName), new[] { QueueName } },
                    { nameof(Frequency), new[] { $"{Frequency}" } },
                });
        }
    }

    public enum PipelineStatus
    {
        Deactivated,
        Activating,
        Activated,
        Error,
    }

    public enum PipelineErrorCode
    {
        NoError,
        ErrorInSource,
        ErrorInDataProcess,
        ErrorInDestination,
    }

    public delegate void PipelineEventHandler(IPipeline pipeline, PipelineStatus status);

    public enum PipelineType
    {
        NotDefined,
        Acquisition,
        Analysis,
        Calibration,
        Business,
    }

    public enum PaceSource
    {
        Timer,
        Encoder,
    }

    public delegate void RateChangedHandler(double rate);

    public enum OverflowStatus
    {
        None,
        BelowToleranceLevel,
        AboveToleranceLevel,
        AbovePeakLimit,
    }

    public enum CScanDataType
    {
        None,
        PercentageOnGateI,
        PercentageSynchronizedOnGateI,
        TOFOnGateI,
        TOFSynchronizedOnGateI,
    }

    public enum CScanMergeStrategy
    {
        Max,
        Min,
    }

    public enum PeakType
    {
        Maximum,
        Minimum,
        Absolute,
    }
}
