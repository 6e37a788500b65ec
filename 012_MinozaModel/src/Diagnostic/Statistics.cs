/*
 * Counts overflow-status events and disk-space dialogs and hands them out as a snapshot through
 * GetStats. The single instance exists only when the LiveTimings section in AppIni has both
 * Enabled and ShowModel set to true. Otherwise Instance stays null, and callers must check
 * IsEnabled first. One lock guards every counter, so Reset, the Add methods and GetStats never
 * interleave.
 */
using System;
using Minoza.DataComponent;
using Minoza.Diagnostics;
using Minoza.DataLayerToolbox.Tools;

namespace Minoza.Model.Diagnostic
{
	public class Statistics
	{
		public struct ModelStatsValue
		{
			public ValueStats.Value OverflowWarning;

			public ValueStats.Value OverflowCritical;

			public ValueStats.Value OverflowTolerance;

			public ValueStats.Value DialogLowDiskSpace;

			public ValueStats.Value DialogOutOfDiskSpace;
		}

		private static readonly String[] _titles;

		private readonly Object _lock;

		private readonly ValueStats _overflowWarning;

		private readonly ValueStats _overflowCritical;

		private readonly ValueStats _overflowTolerance;

		private readonly ValueStats _lowDiskSpace;

		private readonly ValueStats _outOfDiskSpace;

		public static Statistics Instance { get; }

		public static Boolean IsEnabled => Instance != null;

		static Statistics()
		{
			// Order matters here: ModelStatsSource pairs these titles with its rows by index.
			// Titles() returns this array itself, not a copy.
			_titles = new String[7]
			{
				"OverflowStatus",
				" -Warning (yellow)",
				" -Critical (red)",
				" -OutsideTolerance (blue)",
				"Dialogs Shown",
				" -Low disk space",
				" -Out of disk space"
			};
			// Instance is left null unless both flags are true; for example, Enabled true with
			// ShowModel false still disables statistics.
			if (!AppIni.GetBool("LiveTimings", "Enabled", false))
			{
				return;
			}
			if (AppIni.GetBool("LiveTimings", "ShowModel", false))
			{
				Instance = new Statistics();
			}
		}

		private Statistics()
		{
			_lock = new Object();
			_overflowWarning = new ValueStats("OverflowWarning");
			_overflowCritical = new ValueStats("OverflowCritical");
			_overflowTolerance = new ValueStats("OverflowTolerance");
			_lowDiskSpace = new ValueStats("LowDiskSpace");
			_outOfDiskSpace = new ValueStats("OutOfDiskSpace");
		}

		public static String[] Titles()
		{
			return _titles;
		}

		public void Reset()
		{
			lock (_lock)
			{
				_overflowWarning.Reset();
				_overflowCritical.Reset();
				_overflowTolerance.Reset();
				_lowDiskSpace.Reset();
				_outOfDiskSpace.Reset();
			}
		}

		public ModelStatsValue GetStats()
		{
			lock (_lock)
			{
				return new ModelStatsValue
				{
					OverflowWarning = _overflowWarning.Get(),
					OverflowCritical = _overflowCritical.Get(),
					OverflowTolerance = _overflowTolerance.Get(),
					DialogLowDiskSpace = _lowDiskSpace.Get(),
					DialogOutOfDiskSpace = _outOfDiskSpace.Get()
				};
			}
		}

		public void AddOverflowStatus(OverflowStatus status)
		{
			lock (_lock)
			{
				// Each matching status adds 1.0 to its counter; any other status is ignored.
				switch (status)
				{
					case OverflowStatus.AboveToleranceLevel:
						_overflowWarning.Add(1.0);
						break;
					case OverflowStatus.AbovePeakLimit:
						_overflowCritical.Add(1.0);
						break;
					case OverflowStatus.BelowToleranceLevel:
						_overflowTolerance.Add(1.0);
						break;
				}
			}
		}

		public void AddHardDiskSpaceStatus(HardDiskSpaceStatus status)
		{
			lock (_lock)
			{
				// Only Low and Critical are counted; any other status is ignored.
				switch (status)
				{
					case HardDiskSpaceStatus.Low:
						_lowDiskSpace.Add(1.0);
						break;
					case HardDiskSpaceStatus.Critical:
						_outOfDiskSpace.Add(1.0);
						break;
				}
			}
		}
	}
}
