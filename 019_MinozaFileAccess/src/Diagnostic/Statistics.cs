/*
 * Accumulates millisecond timings for five file operations, which the timed file-access subclass
 * feeds through the internal Add methods and which GetStats reads back as a Value snapshot. The
 * singleton exists only when the ini file enables both live timings and the X3 file display;
 * otherwise Instance stays null, IsEnabled is false and callers skip recording through
 * null-conditional calls. One lock guards all five accumulators, so Reset and GetStats see them as
 * a single consistent set.
 */
using Minoza.DataLayerToolbox.Tools;
using System;
using System.Runtime.CompilerServices;

namespace Minoza.FileAccess.Diagnostic
{
    public class Statistics
    {
        /// <summary>
        /// Plain copy of the five accumulators' values, filled by GetStats under the lock.
        /// </summary>
        public struct Value
        {
            public SimpleStats.Value LoadSetup;
            public SimpleStats.Value LoadData;
            public SimpleStats.Value SaveSetup;
            public SimpleStats.Value SaveData;
            public SimpleStats.Value CreateNewStream;
        }

        private readonly object _lock;

        private readonly SimpleStats _loadSetup;
        private readonly SimpleStats _loadData;
        private readonly SimpleStats _saveSetup;
        private readonly SimpleStats _saveData;
        private readonly SimpleStats _createNewStream;

        //To determine if the file access timers are enabled, checks the ini file.
        public static Statistics Instance { get; }
        static Statistics()
        {
            // Both keys default to false, so a missing section or key leaves Instance null.
            if (!AppIni.GetBool("LiveTimings", "Enabled", false)) return;

            if (AppIni.GetBool("LiveTimings", "ShowX3File", false))
                Instance = new Statistics();
        }

        //Specific to the file access part of the code
        public static bool IsEnabled => Instance != null;

        /// <summary>
        /// Private, so the static constructor is the only place an instance is created.
        /// </summary>
        private Statistics()
        {
            _lock = new object();
            _loadSetup = new SimpleStats("LoadSetup");
            _loadData = new SimpleStats("LoadData");
            _saveSetup = new SimpleStats("SaveSetup");
            _saveData = new SimpleStats("SaveData");
            _createNewStream = new SimpleStats("CreateNewStream");
        }

        public void Reset()
        {
            lock (_lock)
            {
                _loadSetup.Reset();
                _loadData.Reset();
                _saveSetup.Reset();
                _saveData.Reset();
                _createNewStream.Reset();
            }
        }

        /// <summary>
        /// Reads all five accumulators under the same lock the Add methods take, so no timing can
        /// land between two fields of the snapshot.
        /// </summary>
        public Value GetStats()
        {
            Value stats;
            lock (_lock)
            {
                stats = new Value();
                stats.LoadSetup = _loadSetup.Get();
                stats.LoadData = _loadData.Get();
                stats.SaveSetup = _saveSetup.Get();
                stats.SaveData = _saveData.Get();
                stats.CreateNewStream = _createNewStream.Get();
            }

            return stats;
        }

        internal void AddLoadSetup(TimeSpan time)
        {
            AddTiming(time, _loadSetup);
        }

        internal void AddLoadData(TimeSpan time)
        {
            AddTiming(time, _loadData);
        }

        internal void AddSaveSetup(TimeSpan time)
        {
            AddTiming(time, _saveSetup);
        }

        internal void AddSaveData(TimeSpan time)
        {
            AddTiming(time, _saveData);
        }

        internal void AddCreateNewStream(TimeSpan time)
        {
            AddTiming(time, _createNewStream);
        }

        /// <summary>
        /// Stores the span as TotalMilliseconds, so a span of 1.5 seconds is added as 1500.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void AddTiming(TimeSpan time, SimpleStats stats)
        {
            lock (_lock)
            {
                stats.Add(time.TotalMilliseconds);
            }
        }
    }
}
