/*
 * Collects live timings, in milliseconds, for a set of named operations and hands out snapshots of
 * them. A single instance exists only when the LiveTimings settings turn it on; otherwise Instance
 * is null and IsEnabled is false. Timed code reports an elapsed TimeSpan through one of the
 * internal Add methods, each forwarding to AddTiming with its own SimpleStats. Readers call
 * GetBusinessStats or GetX3FileStats to get one SimpleStats.Value per timer, and Reset clears them
 * all. Every Add, Get and Reset takes the one _lock, so no snapshot is interleaved with an Add.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Minoza.DataLayerToolbox.Tools;


namespace Minoza.BusinessCore.Diagnostic
{
	public class Statistics
	{
		/// <summary>
		/// One value per business timer, filled by GetBusinessStats; its 36 fields follow the same
		/// order as the non-header entries of Titles.
		/// </summary>
		public struct BusinessStatsValue
		{
			public SimpleStats.Value SetParams;

			public SimpleStats.Value CoeffTfmDelays;

			public SimpleStats.Value CoeffVsaDelays;

			public SimpleStats.Value VsaProgrammingDelays;

			public SimpleStats.Value CoeffDelaysMinMax;

			public SimpleStats.Value Aim;

			public SimpleStats.Value NewCalculate;

			public SimpleStats.Value OldCalculate;

			public SimpleStats.Value FmcExtractSetup;

			public SimpleStats.Value FmcApplySetup;

			public SimpleStats.Value FmcFinalizeGroups;

			public SimpleStats.Value FmcCreateContextGroup;

			public SimpleStats.Value FmcProgrammingParams;

			public SimpleStats.Value FmcProgrammingAddColumn;

			public SimpleStats.Value FmcProgrammingApplyColumns;

			public SimpleStats.Value GetProgrammingInterfaceGroup;

			public SimpleStats.Value GetProgrammingInterfaceContext;

			public SimpleStats.Value GetAScanConfig;

			public SimpleStats.Value GetAScanLength;

			public SimpleStats.Value GetAScanStart;

			public SimpleStats.Value GetContextGroup;

			public SimpleStats.Value GetFilterInformation;

			public SimpleStats.Value GetGateConfig;

			public SimpleStats.Value GetGateLength;

			public SimpleStats.Value GetGateStart;

			public SimpleStats.Value GetInterpolationConfig;

			public SimpleStats.Value GetTcgPoints;

			public SimpleStats.Value SetAScanConfig;

			public SimpleStats.Value SetAScanLength;

			public SimpleStats.Value SetAScanStart;

			public SimpleStats.Value SetFilterInformation;

			public SimpleStats.Value SetGateConfig;

			public SimpleStats.Value SetGateLength;

			public SimpleStats.Value SetGateStart;

			public SimpleStats.Value SetInterpolationConfig;

			public SimpleStats.Value SetTcgPoints;
		}

		/// <summary>
		/// Separate snapshot for the X3 file timer, which has no entry in Titles.
		/// </summary>
		public struct X3FileStatsValue
		{
			public SimpleStats.Value FileResize;
		}

		/// <summary>
		/// Read from LiveTimings/SlidingWindow with a default of 20, but only when live timings are
		/// enabled; otherwise it keeps the default int value 0.
		/// </summary>
		private static readonly int _slidingWndSize;

		/// <summary>
		/// 41 labels: five group headers without a leading dash, each followed by its " -" items,
		/// 36 items in all.
		/// </summary>
		private static readonly string[] _titles;

		/// <summary>
		/// Guards every SimpleStats field below; using one lock for all of them makes
		/// GetBusinessStats read all 36 timers with no Add in between.
		/// </summary>
		private readonly object _lock;

		private readonly SimpleStats _setParams;

		private readonly SimpleStats _coeffTfmDelays;

		private readonly SimpleStats _coeffVsaDelays;

		private readonly SimpleStats _vsaProgrammingDelays;

		private readonly SimpleStats _coeffDelayMinMax;

		private readonly SimpleStats _aim;

		private readonly SimpleStats _newCalculate;

		private readonly SimpleStats _oldCalculate;

		private readonly SimpleStats _fmcExtractSetup;

		private readonly SimpleStats _fmcApplySetup;

		private readonly SimpleStats _fmcFinalizeGroup;

		private readonly SimpleStats _fmcCreateContextGroup;

		private readonly SimpleStats _fmcProgrammingParams;

		private readonly SimpleStats _fmcProgrammingAddColumn;

		private readonly SimpleStats _fmcProgrammingApplyColumns;

		/// <summary>
		/// The only timer reported through GetX3FileStats rather than GetBusinessStats.
		/// </summary>
		private readonly SimpleStats _fileResize;

		private readonly SimpleStats _getProgrammingInterfaceGroup;

		private readonly SimpleStats _getProgrammingInterfaceContext;

		private readonly SimpleStats _getAScanConfig;

		private readonly SimpleStats _getAScanLength;

		private readonly SimpleStats _getAScanStart;

		private readonly SimpleStats _getContextGroup;

		private readonly SimpleStats _getFilterInformation;

		private readonly SimpleStats _getGateConfig;

		private readonly SimpleStats _getGateLength;

		private readonly SimpleStats _getGateStart;

		private readonly SimpleStats _getInterpolationConfig;

		private readonly SimpleStats _getTcgPoints;

		private readonly SimpleStats _setAScanConfig;

		private readonly SimpleStats _setAScanLength;

		private readonly SimpleStats _setAScanStart;

		private readonly SimpleStats _setFilterInformation;

		private readonly SimpleStats _setGateConfig;

		private readonly SimpleStats _setGateLength;

		private readonly SimpleStats _setGateStart;

		private readonly SimpleStats _setInterpolationConfig;

		private readonly SimpleStats _setTcgPoints;

		/// <summary>
		/// Null unless the static constructor created it, so callers must check IsEnabled, or for
		/// null, before calling members on it.
		/// </summary>
		public static Statistics Instance { get; }

		public static bool IsEnabled => Instance != null;

		/// <summary>
		/// Private, so the static constructor is the only place an instance is made. Each timer
		/// gets a label naming the operation it measures.
		/// </summary>
		private Statistics()
		{
			_lock = new object();
			_setParams = new SimpleStats("SetParametersForGroup");
			_coeffTfmDelays = new SimpleStats("CalculateCoefficientsTfmDelays");
			_coeffVsaDelays = new SimpleStats("CalculateCoefficientsVsaDelays");
			_vsaProgrammingDelays = new SimpleStats("CalculateVsaProgrammingDelays");
			_coeffDelayMinMax = new SimpleStats("CalculateMinMaxDelaysFromCoefficients");
			_aim = new SimpleStats("CalculateAim");
			_newCalculate = new SimpleStats("NewCalculate");
			_oldCalculate = new SimpleStats("OldCalculate");
			_fmcExtractSetup = new SimpleStats("Fmc ExtractSetup");
			_fmcApplySetup = new SimpleStats("Fmc ApplySetup");
			_fmcFinalizeGroup = new SimpleStats("Fmc FinalizeContextGroupsUpdate");
			_fmcCreateContextGroup = new SimpleStats("Fmc CreateContextGroup");
			_fmcProgrammingParams = new SimpleStats("SetFullMatrixCaptureProgrammingParameters");
			_fmcProgrammingAddColumn = new SimpleStats("AddTotalFocusingMethodColumn");
			_fmcProgrammingApplyColumns = new SimpleStats("ApplyTotalFocusingMethodColumns");
			_fileResize = new SimpleStats("FileResize");
			_getProgrammingInterfaceGroup = new SimpleStats("GetProgrammingInterfaceGroup");
			_getProgrammingInterfaceContext = new SimpleStats("GetProgrammingInterfaceContext");
			_getAScanConfig = new SimpleStats("GetAScanConfig");
			_getAScanLength = new SimpleStats("GetAScanLength");
			_getAScanStart = new SimpleStats("GetAScanStart");
			_getContextGroup = new SimpleStats("GetContextGroup");
			_getFilterInformation = new SimpleStats("GetFilterInformation");
			_getGateConfig = new SimpleStats("GetGateConfig");
			_getGateLength = new SimpleStats("GetGateLength");
			_getGateStart = new SimpleStats("GetGateStart");
			_getInterpolationConfig = new SimpleStats("GetInterpolationConfig");
			_getTcgPoints = new SimpleStats("GetTcgPoints");
			_setAScanConfig = new SimpleStats("SetAScanConfig");
			_setAScanLength = new SimpleStats("SetAScanLength");
			_setAScanStart = new SimpleStats("SetAScanStart");
			_setFilterInformation = new SimpleStats("SetFilterInformation");
			_setGateConfig = new SimpleStats("SetGateConfig");
			_setGateLength = new SimpleStats("SetGateLength");
			_setGateStart = new SimpleStats("SetGateStart");
			_setInterpolationConfig = new SimpleStats("SetInterpolationConfig");
			_setTcgPoints = new SimpleStats("SetTcgPoints");
		}

		/// <summary>
		/// Titles are filled before any setting is read, so Titles() returns the labels even when
		/// Instance is null.
		/// </summary>
		static Statistics()
		{
			_titles = new string[41]
			{
				"Tfm Delay Calculator (ms)", " -Set Params", " -Coeff Tfm Delays", " -Coeff Vsa Delays", " -Vsa Programming Delays", " -Coeff Delay min/max", " -Aim", "Pa Delay Calculator (ms)", " -New Calculate", " -Old Calculate",
				"Fmc Technology (ms)", " -ExtractSetup", " -ApplySetup", " -FinalizeContextGroupsUpdate", " -CreateContextGroup", "Fmc Programming (ms)", " -Programming Params", " -Tfm Add Column", " -Tfm Apply Columns", "ProgrammingInterface (ms)",
				" -GetProgrammingInterface By Group", " -GetProgrammingInterface By Group+Context", " -GetAScanConfig", " -GetAScanLength", " -GetAScanStart", " -GetContextGroup", " -GetFilterInformation", " -GetGateConfig", " -GetGateLength", " -GetGateStart",
				" -GetInterpolationConfig", " -GetTcgPoints", " -SetAScanConfig", " -SetAScanLength", " -SetAScanStart", " -SetFilterInformation", " -SetGateConfig", " -SetGateLength", " -SetGateStart", " -SetInterpolationConfig",
				" -SetTcgPoints"
			};
			// Instance is created only when LiveTimings/Enabled is true and at least one of
			// ShowDelayCalculator or ShowX3File is true; all three default to false. For example,
			// Enabled true with both Show keys false leaves Instance null.
			if (AppIni.GetBool("LiveTimings", "Enabled", defaultValue: false))
			{
				_slidingWndSize = AppIni.GetInt("LiveTimings", "SlidingWindow", 20);
				bool @bool = AppIni.GetBool("LiveTimings", "ShowDelayCalculator", defaultValue: false);
				bool bool2 = AppIni.GetBool("LiveTimings", "ShowX3File", defaultValue: false);
				// Either switch is enough; the instance then records every timer, business and X3
				// alike, whichever switch was on.
				if (@bool || bool2)
				{
					Instance = new Statistics();
				}
			}
		}

		/// <summary>
		/// Returns the shared array itself, not a copy, so a caller that writes into it changes the
		/// labels for every later caller.
		/// </summary>
		public static string[] Titles()
		{
			return _titles;
		}

		/// <summary>
		/// Holds the lock across all 37 resets so no Add or Get sees some timers cleared and others
		/// not.
		/// </summary>
		public void Reset()
		{
			lock (_lock)
			{
				_setParams.Reset();
				_coeffTfmDelays.Reset();
				_coeffVsaDelays.Reset();
				_vsaProgrammingDelays.Reset();
				_coeffDelayMinMax.Reset();
				_aim.Reset();
				_newCalculate.Reset();
				_oldCalculate.Reset();
				_fmcExtractSetup.Reset();
				_fmcApplySetup.Reset();
				_fmcFinalizeGroup.Reset();
				_fmcCreateContextGroup.Reset();
				_fmcProgrammingParams.Reset();
				_fmcProgrammingAddColumn.Reset();
				_fmcProgrammingApplyColumns.Reset();
				_fileResize.Reset();
				_getProgrammingInterfaceGroup.Reset();
				_getProgrammingInterfaceContext.Reset();
				_getAScanConfig.Reset();
				_getAScanLength.Reset();
				_getAScanStart.Reset();
				_getContextGroup.Reset();
				_getFilterInformation.Reset();
				_getGateConfig.Reset();
				_getGateLength.Reset();
				_getGateStart.Reset();
				_getInterpolationConfig.Reset();
				_getTcgPoints.Reset();
				_setAScanConfig.Reset();
				_setAScanLength.Reset();
				_setAScanStart.Reset();
				_setFilterInformation.Reset();
				_setGateConfig.Reset();
				_setGateLength.Reset();
				_setGateStart.Reset();
				_setInterpolationConfig.Reset();
				_setTcgPoints.Reset();
			}
		}

		/// <summary>
		/// Each field receives Get from its matching timer, all under one lock; the struct is
		/// returned by value.
		/// </summary>
		public BusinessStatsValue GetBusinessStats()
		{
			BusinessStatsValue result;
			lock (_lock)
			{
				result = new BusinessStatsValue
				{
					SetParams = _setParams.Get(),
					CoeffTfmDelays = _coeffTfmDelays.Get(),
					CoeffVsaDelays = _coeffVsaDelays.Get(),
					VsaProgrammingDelays = _vsaProgrammingDelays.Get(),
					CoeffDelaysMinMax = _coeffDelayMinMax.Get(),
					Aim = _aim.Get(),
					NewCalculate = _newCalculate.Get(),
					OldCalculate = _oldCalculate.Get(),
					FmcExtractSetup = _fmcExtractSetup.Get(),
					FmcApplySetup = _fmcApplySetup.Get(),
					FmcFinalizeGroups = _fmcFinalizeGroup.Get(),
					FmcCreateContextGroup = _fmcCreateContextGroup.Get(),
					FmcProgrammingParams = _fmcProgrammingParams.Get(),
					FmcProgrammingAddColumn = _fmcProgrammingAddColumn.Get(),
					FmcProgrammingApplyColumns = _fmcProgrammingApplyColumns.Get(),
					GetProgrammingInterfaceGroup = _getProgrammingInterfaceGroup.Get(),
					GetProgrammingInterfaceContext = _getProgrammingInterfaceContext.Get(),
					GetAScanConfig = _getAScanConfig.Get(),
					GetAScanLength = _getAScanLength.Get(),
					GetAScanStart = _getAScanStart.Get(),
					GetContextGroup = _getContextGroup.Get(),
					GetFilterInformation = _getFilterInformation.Get(),
					GetGateConfig = _getGateConfig.Get(),
					GetGateLength = _getGateLength.Get(),
					GetGateStart = _getGateStart.Get(),
					GetInterpolationConfig = _getInterpolationConfig.Get(),
					GetTcgPoints = _getTcgPoints.Get(),
					SetAScanConfig = _setAScanConfig.Get(),
					SetAScanLength = _setAScanLength.Get(),
					SetAScanStart = _setAScanStart.Get(),
					SetFilterInformation = _setFilterInformation.Get(),
					SetGateConfig = _setGateConfig.Get(),
					SetGateLength = _setGateLength.Get(),
					SetGateStart = _setGateStart.Get(),
					SetInterpolationConfig = _setInterpolationConfig.Get(),
					SetTcgPoints = _setTcgPoints.Get()
				};
			}
			return result;
		}

		/// <summary>
		/// Takes the lock even for a single timer so the read does not interleave with an
		/// AddX3FileResize on another thread.
		/// </summary>
		public X3FileStatsValue GetX3FileStats()
		{
			X3FileStatsValue result;
			lock (_lock)
			{
				result = new X3FileStatsValue
				{
					FileResize = _fileResize.Get()
				};
			}
			return result;
		}

		/// <summary>
		/// Each internal Add method passes its TimeSpan to AddTiming with one SimpleStats field;
		/// the method name, field and constructor label name the same operation.
		/// </summary>
		internal void AddTfmDelaysCoeffTfm(TimeSpan time)
		{
			AddTiming(time, _coeffTfmDelays);
		}

		internal void AddTfmDelaysCoeffVsaDelays(TimeSpan time)
		{
			AddTiming(time, _coeffVsaDelays);
		}

		internal void AddTfmDelaysVsaProgramming(TimeSpan time)
		{
			AddTiming(time, _vsaProgrammingDelays);
		}

		internal void AddTfmDelaysCoeffMinMax(TimeSpan time)
		{
			AddTiming(time, _coeffDelayMinMax);
		}

		internal void AddTfmDelaysAim(TimeSpan time)
		{
			AddTiming(time, _aim);
		}

		/// <summary>
		/// Feeds the timer labelled SetParametersForGroup, listed first under "Tfm Delay Calculator
		/// (ms)" in Titles.
		/// </summary>
		internal void AddTfmDelaysSetParam(TimeSpan time)
		{
			AddTiming(time, _setParams);
		}

		internal void AddNewPaCalculate(TimeSpan time)
		{
			AddTiming(time, _newCalculate);
		}

		internal void AddOldPaCalculate(TimeSpan time)
		{
			AddTiming(time, _oldCalculate);
		}

		internal void AddFmcExtractSetup(TimeSpan time)
		{
			AddTiming(time, _fmcExtractSetup);
		}

		internal void AddFmcApplySetup(TimeSpan time)
		{
			AddTiming(time, _fmcApplySetup);
		}

		internal void AddFmcFinalizeContextGroupsUpdate(TimeSpan time)
		{
			AddTiming(time, _fmcFinalizeGroup);
		}

		internal void AddFmcCreateContextGroup(TimeSpan time)
		{
			AddTiming(time, _fmcCreateContextGroup);
		}

		internal void AddFmcProgrammingParameters(TimeSpan time)
		{
			AddTiming(time, _fmcProgrammingParams);
		}

		internal void AddFmcProgrammingAddColumn(TimeSpan time)
		{
			AddTiming(time, _fmcProgrammingAddColumn);
		}

		internal void AddFmcProgrammingApplyColumns(TimeSpan time)
		{
			AddTiming(time, _fmcProgrammingApplyColumns);
		}

		/// <summary>
		/// Feeds the only timer read by GetX3FileStats.
		/// </summary>
		internal void AddX3FileResize(TimeSpan time)
		{
			AddTiming(time, _fileResize);
		}

		/// <summary>
		/// The Add methods from here to AddSetTcgPoints feed the timers listed under
		/// "ProgrammingInterface (ms)" in Titles.
		/// </summary>
		internal void AddGetProgrammingInterfaceGroup(TimeSpan time)
		{
			AddTiming(time, _getProgrammingInterfaceGroup);
		}

		internal void AddGetProgrammingInterfaceContext(TimeSpan time)
		{
			AddTiming(time, _getProgrammingInterfaceContext);
		}

		internal void AddGetAScanConfig(TimeSpan time)
		{
			AddTiming(time, _getAScanConfig);
		}

		internal void AddGetAScanLength(TimeSpan time)
		{
			AddTiming(time, _getAScanLength);
		}

		internal void AddGetAScanStart(TimeSpan time)
		{
			AddTiming(time, _getAScanStart);
		}

		internal void AddGetContextGroup(TimeSpan time)
		{
			AddTiming(time, _getContextGroup);
		}

		internal void AddGetFilterInformation(TimeSpan time)
		{
			AddTiming(time, _getFilterInformation);
		}

		internal void AddGetGateConfig(TimeSpan time)
		{
			AddTiming(time, _getGateConfig);
		}

		internal void AddGetGateLength(TimeSpan time)
		{
			AddTiming(time, _getGateLength);
		}

		internal void AddGetGateStart(TimeSpan time)
		{
			AddTiming(time, _getGateStart);
		}

		internal void AddGetInterpolationConfig(TimeSpan time)
		{
			AddTiming(time, _getInterpolationConfig);
		}

		internal void AddGetTcgPoints(TimeSpan time)
		{
			AddTiming(time, _getTcgPoints);
		}

		internal void AddSetAScanConfig(TimeSpan time)
		{
			AddTiming(time, _setAScanConfig);
		}

		internal void AddSetAScanLength(TimeSpan time)
		{
			AddTiming(time, _setAScanLength);
		}

		internal void AddSetAScanStart(TimeSpan time)
		{
			AddTiming(time, _setAScanStart);
		}

		internal void AddSetFilterInformation(TimeSpan time)
		{
			AddTiming(time, _setFilterInformation);
		}

		internal void AddSetGateConfig(TimeSpan time)
		{
			AddTiming(time, _setGateConfig);
		}

		internal void AddSetGateLength(TimeSpan time)
		{
			AddTiming(time, _setGateLength);
		}

		internal void AddSetGateStart(TimeSpan time)
		{
			AddTiming(time, _setGateStart);
		}

		internal void AddSetInterpolationConfig(TimeSpan time)
		{
			AddTiming(time, _setInterpolationConfig);
		}

		internal void AddSetTcgPoints(TimeSpan time)
		{
			AddTiming(time, _setTcgPoints);
		}

		/// <summary>
		/// Converts to fractional milliseconds, matching the "(ms)" in the titles; for example a
		/// TimeSpan of 15,000 ticks adds 1.5. The lock makes concurrent Adds, to the same timer or
		/// to different ones, take turns.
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
