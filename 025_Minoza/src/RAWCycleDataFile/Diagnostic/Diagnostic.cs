/*
 * Collects optional timing statistics for raw cycle playback and NDE file operations. A static
 * constructor reads configuration switches and creates the single Statistics instance only when
 * live timings or memory info is enabled. Otherwise Instance stays null, and every recording site,
 * which calls it through `?.`, records nothing. TimedFilePlayer, TimedNdeFile and
 * TimedDomainStatus override base-class operations, time each call with a Stopwatch, and push the
 * elapsed milliseconds into Statistics, which guards all its accumulators with one lock. Readers
 * take snapshots through GetThreadPlayerValue and GetNdeFileValue, and Reset clears the
 * accumulators.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using RawCycleStream = Minoza.DataComponent.RawCycleStream;
using Minoza.DataLayerToolbox.Tools;
using Minoza.RAWCycleDataFile.Resources;

namespace Minoza.RAWCycleDataFile.Diagnostic
{
  /// <summary>
  /// Only the accumulators for an enabled section are constructed; the others stay null. Callers of
  /// the getters and of Reset depend on the static enable flags to avoid touching a section that
  /// was never created.
  /// </summary>
  public class Statistics
  {
    #region Nde File
    /// <summary>
    /// Each member's integer value is used as an index into both _ndeTitles and _ndeStats, so
    /// members and titles must stay in the same order and count (23 of each). For example,
    /// ReadAbsolute has the value 14, which selects " -Nde ReadAbsolute".
    /// </summary>
    public enum NdeStat
    {
      Initialize,
      Clear,
      Create,
      DiscardAndClose,
      Open,
      Close,
      Save,
      ReadAt,
      WriteCycleAtPosition,
      WriteApplicationSetup,
      ReadApplicationSetup,
      ClearStatus,
      ReadAScanStatus,
      ReadTfmStatus,
      ReadAbsolute,
      WriteAScanStatus,
      WriteTfmStatus,
      GetAllPositions,
      InvokeFileInitialized,
      InitializeBuilderGroupInfo,
      InitializeWithDataDescriptors,
      WriteGroupCount,
      InitializeApplicationInformationFromRawCycleData
    };

    /// <summary>
    /// Holds one accumulator per entry of _ndeTitles, indexed by NdeStat. It is null unless
    /// IsNdeFileEnabled.
    /// </summary>
    private readonly ExhaustiveStats[] _ndeStats;
    /// <summary>
    /// A leading " -" marks entries that are sub-steps of other operations, and "-Init" marks the
    /// steps timed with the initialization-step stopwatch of TimedNdeFile. Reporting code can use
    /// this indentation when it lists the values.
    /// </summary>
    private static readonly string[] _ndeTitles =
    {
      "Nde Initialize",
      "Nde Clear",
      "Nde Create",
      "Nde DiscardAndClose",
      "Nde Open",
      "Nde Close",
      "Nde Save",
      "Nde ReadAt",
      "Nde WriteCycleAtPosition",
      "Nde WriteApplicationSetup",
      "Nde ReadApplicationSetup",
      " -Nde ClearStatus",
      " -Nde ReadAScanStatus",
      " -Nde ReadTfmStatus",
      " -Nde ReadAbsolute",
      " -Nde WriteAScanStatus",
      " -Nde WriteTfmStatus",
      " -Nde GetAllPositions",
      " -Init InvokeFileInitialized",
      " -Init InitializeBuilderGroupInfo",
      " -Init InitializeWithDataDescriptors",
      " -Init WriteGroupCount",
      " -Init InitializeApplicationInformationFromRawCycleData"
    };

    /// <summary>
    /// A snapshot whose array is in NdeStat order, so element i matches NdeFileTitles()[i].
    /// </summary>
    public struct NdeFileValue
    {
      public ExhaustiveStats.Value[] NdeStats;
    }
    #endregion

    #region Thread Player
    /// <summary>
    /// A snapshot of the three playback groups. _threadPlayerTitles lists labels for these fields
    /// in the order they are declared here.
    /// </summary>
    public struct ThreadPlayerValue
    {
      public ExhaustiveStats.Value TotalTime;
      public ExhaustiveStats.Value TotalRead;
      public ExhaustiveStats.Value TotalPush;
      public SimpleStats.Value TotalPosition;

      public ExhaustiveStats.Value BunchTime;
      public ExhaustiveStats.Value BunchRead;
      public ExhaustiveStats.Value BunchPush;
      public SimpleStats.Value BunchSize;

      public ExhaustiveStats.Value PlayAtTime;
      public ExhaustiveStats.Value PlayAtRead;
      public ExhaustiveStats.Value PlayAtPush;
    }

    /// <summary>
    /// The Total accumulators receive one sample per multi-position playback, the Bunch
    /// accumulators one per completed bunch, and the PlayAt accumulators one per single-position
    /// playback. All are null unless IsThreadPlayerEnabled.
    /// </summary>
    private readonly ExhaustiveStats _totalTime;
    private readonly ExhaustiveStats _totalRead;
    private readonly ExhaustiveStats _totalPush;
    private readonly SimpleStats _totalPosition;

    private readonly ExhaustiveStats _bunchTime;
    private readonly ExhaustiveStats _bunchRead;
    private readonly ExhaustiveStats _bunchPush;
    private readonly SimpleStats _bunchSize;

    private readonly ExhaustiveStats _playAtTime;
    private readonly ExhaustiveStats _playAtRead;
    private readonly ExhaustiveStats _playAtPush;

    /// <summary>
    /// Read from configuration with a default of 20 and passed to every ExhaustiveStats. It keeps
    /// its default value of 0 when the static constructor returns early, but no instance is created
    /// in that case.
    /// </summary>
    private static readonly int _slidingWndSize;
    private static readonly string[] _threadPlayerTitles = 
    {
      "PlayAll Total (ms)",
      " -playAll read",
      " -playAll push",
      " -position count",
      "Bunch Total (ms)",
      " -bunch read",
      " -bunch push",
      " -bunch size",
      "PlayAt Total (ms)",
      " -playAt read",
      " -playAt push"
    };
    #endregion // Thread Player

    /// <summary>
    /// A single lock covers every accumulator. Adds from playback threads therefore cannot
    /// interleave, and a snapshot taken by a getter sees all fields at one point in time.
    /// </summary>
    private readonly object _lock;
    /// <summary>
    /// Created only when IsMemoryInfoEnabled. GetAvailableMemory depends on it.
    /// </summary>
    private readonly IDeviceMemoryFetcher _deviceMemoryFetcher;

    /// <summary>
    /// Null when both live timings and memory info are disabled in configuration. This is why all
    /// timing wrappers call Statistics.Instance?.Add….
    /// </summary>
    public static Statistics Instance { get; }
    public static bool IsEnabled => Instance != null;
    public static bool IsThreadPlayerEnabled { get; }
    public static bool IsNdeFileEnabled { get; }
    /// <summary>
    /// Unlike the other flags this has a setter. The fetcher, however, is created only from the
    /// value the constructor sees, so setting the flag later does not create one.
    /// </summary>
    public static bool IsMemoryInfoEnabled {get;set;}
    public bool UseCache { get; set; }
    public long AvailableCacheMemory { get; set; }
    public long TotalCacheSize { get; set; }

    /// <summary>
    /// MemoryInfo is read before the early-return check because either switch alone is enough to
    /// create the instance. For example, with LiveTimings off and MemoryInfo on, an instance is
    /// built in which both timing sections are false and only the memory fetcher exists.
    /// </summary>
    static Statistics()
    {
      IsMemoryInfoEnabled = AppIni.GetBool("MemoryInfo", "Enabled", false);
      bool enabled = AppIni.GetBool("LiveTimings", "Enabled", false);
      if (!enabled && !IsMemoryInfoEnabled)
      {
        return;
      }
      _slidingWndSize = AppIni.GetInt("LiveTimings", "SlidingWindow", 20);
      // The non-short-circuit `&` on two bools is true only when both are true, so a Show flag has
      // no effect unless LiveTimings is enabled.
      IsThreadPlayerEnabled = AppIni.GetBool("LiveTimings", "ShowThreadPlayer", false) & enabled;
      IsNdeFileEnabled = AppIni.GetBool("LiveTimings", "ShowNdeFile", false) & enabled;
      Instance = new Statistics();
    }

    /// <summary>
    /// Private, so the static constructor is the only place an instance is made.
    /// </summary>
    private Statistics()
    {
      _lock = new object();
      if (IsThreadPlayerEnabled)
      {
        _totalTime = new ExhaustiveStats("Total Time", _slidingWndSize);
        _totalRead = new ExhaustiveStats("Total Read", _slidingWndSize);
        _totalPush = new ExhaustiveStats("Total Push", _slidingWndSize);
        _totalPosition = new SimpleStats("Total Position");

        _bunchTime = new ExhaustiveStats("Bunch Time", _slidingWndSize);
        _bunchRead = new ExhaustiveStats("Bunch Read", _slidingWndSize);
        _bunchPush = new ExhaustiveStats("Bunch Push", _slidingWndSize);
        _bunchSize = new SimpleStats("Bunch Size");

        _playAtTime = new ExhaustiveStats("PlayAt Time", _slidingWndSize);
        _playAtRead = new ExhaustiveStats("PlayAt Read", _slidingWndSize);
        _playAtPush = new ExhaustiveStats("PlayAt Push", _slidingWndSize);
      }
      if (IsNdeFileEnabled)
      {
        // Creates one ExhaustiveStats per title, named after that title, so that array indexes
        // line up with NdeStat.
        _ndeStats = new ExhaustiveStats[_ndeTitles.Length];
        for (int i=0; i<_ndeTitles.Length; ++i)
        {
          _ndeStats[i] = new ExhaustiveStats(_ndeTitles[i], _slidingWndSize);
        }
      }
      if(IsMemoryInfoEnabled)
      {
        _deviceMemoryFetcher = new DeviceMemoryFetcher();
      }
    }

    /// <summary>
    /// Returns the shared static array itself rather than a copy, so a change made by a caller
    /// would alter the labels seen by every other caller.
    /// </summary>
    public static string[] TheadPlayerTitles()
    {
      return _threadPlayerTitles;
    }

    public static string[] NdeFileTitles()
    {
      return _ndeTitles;
    }

    /// <summary>
    /// Takes the lock so that no Add runs halfway through a reset. It skips sections that are
    /// disabled, because their fields are null.
    /// </summary>
    public void Reset()
    {
      lock (_lock)
      {
        if (IsThreadPlayerEnabled)
        {
          _totalTime.Reset();
          _totalRead.Reset();
          _totalPush.Reset();
          _totalPosition.Reset();

          _bunchTime.Reset();
          _bunchRead.Reset();
          _bunchPush.Reset();
          _bunchSize.Reset();

          _playAtTime.Reset();
          _playAtRead.Reset();
          _playAtPush.Reset();
        }
        if (IsNdeFileEnabled)
        {
          foreach (var s in _ndeStats)
          {
            s.Reset();
          }
        }
      }
    }

    /// <summary>
    /// Requires IsThreadPlayerEnabled, since the accumulators are only constructed then. All eleven
    /// reads happen under the lock, so the values belong to the same moment.
    /// </summary>
    public ThreadPlayerValue GetThreadPlayerValue()
    {
      ThreadPlayerValue ret;
      lock (_lock)
      {
        ret = new ThreadPlayerValue
        {
          TotalTime = _totalTime.Get(),
          TotalRead = _totalRead.Get(),
          TotalPush = _totalPush.Get(),
          TotalPosition = _totalPosition.Get(),

          BunchTime = _bunchTime.Get(),
          BunchRead = _bunchRead.Get(),
          BunchPush = _bunchPush.Get(),
          BunchSize = _bunchSize.Get(),

          PlayAtTime = _playAtTime.Get(),
          PlayAtRead = _playAtRead.Get(),
          PlayAtPush = _playAtPush.Get()
        };
      }
      return ret;
    }

    /// <summary>
    /// Requires IsMemoryInfoEnabled, because the fetcher exists only in that case. It does not take
    /// the lock, since the fetcher is not one of the guarded accumulators.
    /// </summary>
    public double GetAvailableMemory()
    {
      return _deviceMemoryFetcher.GetAvailableMemoryInBytes();
    }

    /// <summary>
    /// Requires IsNdeFileEnabled. ToArray builds a new array inside the lock, so later Adds do not
    /// change the returned snapshot.
    /// </summary>
    public NdeFileValue GetNdeFileValue()
    {
      NdeFileValue ret;
      lock(_lock)
      {
       ret = new NdeFileValue
        {
          NdeStats = _ndeStats.Select(s=>s.Get()).ToArray()
        };
      }
      return ret;
    }

    /// <summary>
    /// Called once per multi-position playback. positionCount is the value the base DoPlaySync
    /// returned, and the TimeSpans are converted to fractional milliseconds.
    /// </summary>
    internal void AddPlayerTotalStats(long positionCount, TimeSpan total, TimeSpan read, TimeSpan push)
    {
      if(!IsThreadPlayerEnabled)
      {
        return;
      }
      lock (_lock)
      {
        _totalPosition.Add(positionCount);
        _totalTime.Add(total.TotalMilliseconds);
        _totalRead.Add(read.TotalMilliseconds);
        _totalPush.Add(push.TotalMilliseconds);
      }
    }

    /// <summary>
    /// Called for playbacks of exactly one position. No position count is kept for these.
    /// </summary>
    internal void AddPlayerPlayAtStats(TimeSpan total, TimeSpan read, TimeSpan push)
    {
      if(!IsThreadPlayerEnabled)
      {
        return;
      }
      lock (_lock)
      {
        _playAtTime.Add(total.TotalMilliseconds);
        _playAtRead.Add(read.TotalMilliseconds);
        _playAtPush.Add(push.TotalMilliseconds);
      }
    }

    /// <summary>
    /// Called once per completed bunch that is not part of a PlayAt. bunchSize is the number of
    /// cycles in that bunch.
    /// </summary>
    internal void AddPlayerBunchStats(ulong bunchSize, TimeSpan total, TimeSpan read, TimeSpan push)
    {
      if(!IsThreadPlayerEnabled)
      {
        return;
      }
      lock (_lock)
      {
        _bunchSize.Add(bunchSize);
        _bunchTime.Add(total.TotalMilliseconds);
        _bunchRead.Add(read.TotalMilliseconds);
        _bunchPush.Add(push.TotalMilliseconds);
      }
    }

    /// <summary>
    /// Casts the enum to an index into _ndeStats, which relies on NdeStat and _ndeTitles staying
    /// aligned.
    /// </summary>
    internal void AddNdeStat(NdeStat statType, TimeSpan ndeTotal)
    {
      if(!IsNdeFileEnabled)
      {
        return;
      }
      lock (_lock)
      {
        _ndeStats[(int)statType].Add(ndeTotal.TotalMilliseconds);
      }
    }
  }

  /// <summary>
  /// Uses three stopwatches. _watchTotal spans a whole DoPlaySync, _watchBunch restarts at each
  /// completed bunch, and _watchLocal times each single read or push. Each read or push duration is
  /// added to both the bunch sums and the total sums.
  /// </summary>
  internal sealed class TimedFilePlayer : RawCycleFile.FilePlayer
  {
    readonly Stopwatch _watchTotal;
    readonly Stopwatch _watchBunch;
    readonly Stopwatch _watchLocal;
    TimeSpan _bunchReadTime;
    TimeSpan _bunchPushTime;
    TimeSpan _totalReadTime;
    TimeSpan _totalPushTime;

    public TimedFilePlayer(IRawCycleFile dataSource, IRawCycleDataSourceCallBack destination) : base(dataSource, destination)
    {
      _watchTotal = new System.Diagnostics.Stopwatch();
      _watchBunch = new System.Diagnostics.Stopwatch();
      _watchLocal = new System.Diagnostics.Stopwatch();
      ResetAllTimings();
    }

    /// <summary>
    /// Records a sample only for normal playback. The bunch sums are still cleared and the bunch
    /// stopwatch restarted in every case, so the next bunch is measured from this point.
    /// </summary>
    protected override void BunchCompleted(PushParameter param)
    {
      if (!param.IsPlayAt)
      {
        Statistics.Instance?.AddPlayerBunchStats((ulong)param.CycleQuantityInBunch, _watchBunch.Elapsed, _bunchReadTime, _bunchPushTime);
      }
      ResetBunchTimings();
      _watchBunch.Restart();
    }

    protected override long DoPlaySync(string name, IReadOnlyCollection<Position> positions, IProgress<float> progress, CancellationToken cancel)
    {
      // A collection of exactly one position counts as a PlayAt. With one position the sample goes
      // to the PlayAt stats; with zero or several positions it goes to the Total stats, along with
      // the count returned by the base call.
      bool isPlayAt = positions.Count == 1;
      // Clears the sums left by the previous playback before timing starts, so earlier read and
      // push times do not leak into this sample.
      ResetAllTimings();
      _watchTotal.Restart();
      _watchBunch.Restart();
      long ret = base.DoPlaySync(name, positions, progress, cancel);
      if(isPlayAt)
      {
        Statistics.Instance?.AddPlayerPlayAtStats(_watchTotal.Elapsed, _totalReadTime, _totalPushTime);
      }
      else
      {
        Statistics.Instance?.AddPlayerTotalStats(ret, _watchTotal.Elapsed, _totalReadTime, _totalPushTime);
      }
      return ret;
    }

    /// <summary>
    /// The time spent in the base push is added to both the current bunch and the whole playback.
    /// </summary>
    protected override void Push(PushParameter parameters, IRawCycleData rawCycle)
    {
      _watchLocal.Restart();
      base.Push(parameters, rawCycle);
      TimeSpan pushTime = _watchLocal.Elapsed;
      _bunchPushTime += pushTime;
      _totalPushTime += pushTime;
    }

    /// <summary>
    /// Times the base read the same way, keeping the out parameter and the status unchanged.
    /// </summary>
    protected override PositionStatus ReadAt(Position patchPosition, out IRawCycleData rawCycle)
    {
      _watchLocal.Restart();
      var ret = base.ReadAt(patchPosition, out rawCycle);
      var readTime = _watchLocal.Elapsed;
      _bunchReadTime += readTime;
      _totalReadTime += readTime;
      return ret;
    }

    /// <summary>
    /// Called at construction and at the start of each playback. Bunch sums are also cleared
    /// separately whenever a bunch completes.
    /// </summary>
    private void ResetAllTimings()
    {
      _totalReadTime = _totalPushTime = TimeSpan.Zero;
      ResetBunchTimings();
    }

    private void ResetBunchTimings()
    {
      _bunchReadTime = _bunchPushTime = TimeSpan.Zero;
    }
  }

  /// <summary>
  /// Each override restarts a stopwatch, calls the base implementation, and records the elapsed
  /// time under the matching NdeStat. _watch is used for the top-level operations, _watchInitialize
  /// for the two initialization entry points, and _watchInitializeStep for the "-Init" sub-steps.
  /// </summary>
  public sealed class TimedNdeFile : MemoryNdeFile
  {
    readonly Stopwatch _watch;
    readonly Stopwatch _watchInitializeStep;
    /// <summary>
    /// Initialize and InitializeRawCycleDataFromFile use their own stopwatch, and the "-Init"
    /// sub-steps use _watchInitializeStep. The sub-steps can run inside an initialization, and restarting a
    /// shared stopwatch there would cut short the outer measurement.
    /// </summary>
    readonly Stopwatch _watchInitialize;

    /// <summary>
    /// Passes both arguments to the base unchanged. The stopwatches start stopped and are only
    /// restarted by the overrides.
    /// </summary>
    public TimedNdeFile(IDeviceMemoryFetcher deviceMemoryFetcher, bool forceDisableCache) : base(deviceMemoryFetcher, forceDisableCache)
    {
      _watch = new Stopwatch();
      _watchInitializeStep = new Stopwatch();
      _watchInitialize = new Stopwatch();
    }

    public override void Clear()
    {
      _watch.Restart();
      base.Clear();
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.Clear, _watch.Elapsed);
    }

    public override void Create(string fullFilePathName, System.IO.FileMode fileMode, RawCycleDataPlacementType placementType, RawCycleStream.Size capacity, string ndeVersion)
    {
      _watch.Restart();
      base.Create(fullFilePathName, fileMode, placementType, capacity, ndeVersion);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.Create, _watch.Elapsed);
    }

    public override void DiscardAndClose()
    {
      _watch.Restart();
      base.DiscardAndClose();
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.DiscardAndClose, _watch.Elapsed);
    }

    /// <summary>
    /// Both this method and InitializeRawCycleDataFromFile record under NdeStat.Initialize, so that
    /// entry combines samples from both initialization paths.
    /// </summary>
    public override void Initialize(IRawCycleData rawCycleData, IReadOnlyList<Group> groupsList, Func<int, IReadOnlyList<int>> getPositionBeamScanOffsetByGroup)
    {
      _watchInitialize.Restart();
      base.Initialize(rawCycleData, groupsList, getPositionBeamScanOffsetByGroup);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.Initialize, _watchInitialize.Elapsed);
    }

    public override bool Open(string fullFilePathName, RawCycleStreamMode mode, System.IO.FileMode fileMode, bool deleteFileOnClose, System.IO.FileShare fileShare = System.IO.FileShare.None)
    {
      _watch.Restart();
      bool ret = base.Open(fullFilePathName, mode, fileMode, deleteFileOnClose, fileShare);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.Open, _watch.Elapsed);
      return ret;
    }

    public override PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData)
    {
      _watch.Restart();
      var ret = base.ReadAt(position, out rawCycleData);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.ReadAt, _watch.Elapsed);
      return ret;
    }

    public override void Save(string ndeVersion = null)
    {
      _watch.Restart();
      base.Save(ndeVersion);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.Save, _watch.Elapsed);
    }

    /// <summary>
    /// Uses _watchInitialize rather than _watch, so timings of the sub-steps that restart other
    /// stopwatches during this call do not shorten its measurement.
    /// </summary>
    protected override void InitializeRawCycleDataFromFile()
    {
      _watchInitialize.Restart();
      base.InitializeRawCycleDataFromFile();
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.Initialize, _watchInitialize.Elapsed);
    }

    /// <summary>
    /// This method and WriteAcqCycleAtPosition both record under WriteCycleAtPosition, so that
    /// entry combines overwrites and acquisition writes.
    /// </summary>
    public override PositionStatus OverwriteRawCscanAt(Position position, IRawCycleData rawCycleData)
    {
      _watch.Restart();
      var ret = base.OverwriteRawCscanAt(position, rawCycleData);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.WriteCycleAtPosition, _watch.Elapsed);
      return ret;
    }

    protected override void WriteAcqCycleAtPosition(Position position, IRawCycleData rawCycleData)
    {
      _watch.Restart();
      base.WriteAcqCycleAtPosition(position, rawCycleData);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.WriteCycleAtPosition, _watch.Elapsed);
    }

    protected override void WriteApplicationSetup(string datasetPath, byte[] buffer, Foundation.ExtensibleFile.Version version)
    {
      _watch.Restart();
      base.WriteApplicationSetup(datasetPath, buffer, version);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.WriteApplicationSetup, _watch.Elapsed);
    }

    protected override byte[] ReadApplicationSetup(string datasetPath, ref Foundation.ExtensibleFile.Version version)
    {
      _watch.Restart();
      var ret = base.ReadApplicationSetup(datasetPath, ref version);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.ReadApplicationSetup, _watch.Elapsed);
      return ret;
    }

    /// <summary>
    /// Recorded as NdeStat.Close. DiscardAndClose has its own entry.
    /// </summary>
    protected override void Close()
    {
      _watch.Restart();
      base.Close();
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.Close, _watch.Elapsed);
    }

    /// <summary>
    /// The "-Init" sub-steps from here through InvokeFileInitialized all share
    /// _watchInitializeStep.
    /// </summary>
    protected override void InitializeBuilderGroupInfo(IRawCycleDescriptor descriptor)
    {
      _watchInitializeStep.Restart();
      base.InitializeBuilderGroupInfo(descriptor);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.InitializeBuilderGroupInfo, _watchInitializeStep.Elapsed);
    }

    protected override void InitializeWithDataDescriptors()
    {
      _watchInitializeStep.Restart();
      base.InitializeWithDataDescriptors();
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.InitializeWithDataDescriptors, _watchInitializeStep.Elapsed);
    }

    protected override void ApplicationInformationWriteGroupCount(IReadOnlyList<Group> groups, IntPtr file)
    {
      _watchInitializeStep.Restart();
      base.ApplicationInformationWriteGroupCount(groups, file);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.WriteGroupCount, _watchInitializeStep.Elapsed);
    }

    protected override void InitializeApplicationInformationFromRawCycleData()
    {
      _watchInitializeStep.Restart();
      base.InitializeApplicationInformationFromRawCycleData();
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.InitializeApplicationInformationFromRawCycleData, _watchInitializeStep.Elapsed);
    }

    protected override void InvokeFileInitialized()
    {
      _watchInitializeStep.Restart();
      base.InvokeFileInitialized();
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.InvokeFileInitialized, _watchInitializeStep.Elapsed);
    }

    /// <summary>
    /// Recorded as the " -Nde ReadAbsolute" entry, one of the sub-step rows.
    /// </summary>
    protected override void ReadAbsolute(long scanCell, long indexCell)
    {
      _watch.Restart();
      base.ReadAbsolute(scanCell, indexCell);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.ReadAbsolute, _watch.Elapsed);
    }

    /// <summary>
    /// Returns the timed subclass so that status reads, writes and clears done through the domain
    /// status are also reported in the NDE statistics.
    /// </summary>
    internal override RawCycleFile.NdeFile.DomainStatus CreateDomainStatus(Func<IntPtr> getH5File, Func<long?> getMaxScanWrapAround, Func<IReadOnlyList<Group>> getGroups, Func<RawCycleStream.Size> getPatchSize)
    {
      return new TimedDomainStatus(getH5File, getMaxScanWrapAround, getGroups, getPatchSize);
    }
  }

  /// <summary>
  /// Wraps status operations the same way as TimedNdeFile. ClearAll is reported as ClearStatus and
  /// WriteDomainTfmStatus as WriteTfmStatus.
  /// </summary>
  internal sealed class TimedDomainStatus : RawCycleFile.NdeFile.DomainStatus
  {
    readonly Stopwatch _watch;
    /// <summary>
    /// Kept separate from _watch so that GetAllPositions has a stopwatch of its own.
    /// </summary>
    readonly Stopwatch _watchGetAllPositions;

    internal TimedDomainStatus(Func<IntPtr> getH5File, Func<long?> getMaxScanWrapAround, Func<IReadOnlyList<Group>> getGroups, Func<RawCycleStream.Size> getPatchSize) : base (getH5File, getMaxScanWrapAround, getGroups, getPatchSize)
    {
      _watch = new System.Diagnostics.Stopwatch();
      _watchGetAllPositions = new System.Diagnostics.Stopwatch();
    }
    internal override void WriteAScanStatus(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
    {
      _watch.Restart();
      base.WriteAScanStatus(scanCell, indexCell, rawCycleData, useCache);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.WriteAScanStatus, _watch.Elapsed);
    }

    internal override void ReadAScanStatus(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
    {
      _watch.Restart();
      base.ReadAScanStatus(scanCell, indexCell, rawCycleData, useCache);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.ReadAScanStatus, _watch.Elapsed);
    }

    internal override void ReadTfmStatus(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache, bool isOneDimension)
    {
      _watch.Restart();
      base.ReadTfmStatus(scanCell, indexCell, rawCycleData, useCache, isOneDimension);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.ReadTfmStatus, _watch.Elapsed);
    }

    internal override void ClearAll(RawCycleDataPlacementType placement, RawCycleStream.Size patchSize, bool isRawCycleDataNull, bool useCache)
    {
      _watch.Restart();
      base.ClearAll(placement, patchSize, isRawCycleDataNull, useCache);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.ClearStatus, _watch.Elapsed);
    }

    internal override void WriteDomainTfmStatus(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
    {
      _watch.Restart();
      base.WriteDomainTfmStatus(scanCell, indexCell, rawCycleData, useCache);
      Statistics.Instance?.AddNdeStat(Statistics.NdeStat.WriteTfmStatus, _watch.Elapsed);
    }

    /// <summary>
    /// The call is always timed, but the sample is recorded only when isRawCycleDataNull is false;
    /// otherwise the elapsed time is discarded.
    /// </summary>
    internal override IReadOnlyList<Position> GetAllPositions(RawCycleDataPlacementType placement, RawCycleStream.Size patchSize, bool isRawCycleDataNull, int ascanCountGroupZero, int tfmColumnCountGroupZero, bool useCache)
    {
      _watchGetAllPositions.Restart();
      IReadOnlyList<Position> ret = base.GetAllPositions(placement, patchSize, isRawCycleDataNull, ascanCountGroupZero, tfmColumnCountGroupZero, useCache);
      if(!isRawCycleDataNull)
      {
        Statistics.Instance?.AddNdeStat(Statistics.NdeStat.GetAllPositions, _watchGetAllPositions.Elapsed);
      }
      return ret;
    }
  }


  /// <summary>
  /// Exposes one DiagnosticFoundation.Diagnostic, created by the static property initializer when
  /// this type is first used and shared within the assembly.
  /// </summary>
  internal static class DiagnosticSingleton
  {
    public static DiagnosticFoundation.Diagnostic Instance { get; } = new DiagnosticFoundation.Diagnostic();
  }
}
