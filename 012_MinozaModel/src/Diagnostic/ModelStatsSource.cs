/*
 * Publishes the Statistics counters as a diagnostics tab named Model Stats. Its columns come from
 * ExhaustiveStats string details and its row titles from Statistics.Titles.
 */
using System;
using Minoza.DataLayerToolbox.Tools;
using Minoza.Diagnostics.Model;
using Minoza.Diagnostics.Services;

namespace Minoza.Model.Diagnostic
{
	public sealed class ModelStatsSource : StatsSource
	{
		private static readonly string[] TestColumns = ExhaustiveStats.Value.StringsDetails;

		private static readonly string[] TestRows = Statistics.Titles();

		/// <summary>
		/// Twelve empty cells, used for the two heading rows that carry no values.
		/// </summary>
		private static readonly string[] EmptyRow = new string[12]
		{
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty
		};

		public override string TabName => "Model Stats";

		public static Boolean IsEnabled => Statistics.IsEnabled;

		public override void Reset()
		{
			Statistics.Instance?.Reset();
		}

		protected override Int32 DataUpdateInterval => 2000;

		protected override StatsDescriptor CreateDescriptor()
		{
			return new StatsDescriptor(TabName, ModelStatsSource.TestColumns, ModelStatsSource.TestRows);
		}

		protected override StatsData GetStatsDataUpdate()
		{
			// When Statistics is disabled there is no instance to read, so no update is produced.
			if (!IsEnabled)
			{
				return null;
			}
			Statistics.ModelStatsValue stats = Statistics.Instance.GetStats();
			Int32 rowIndex = 0;
			// rowIndex walks the titles from 0 to 6 in order, so these rows must stay in the same
			// order as the seven titles in Statistics. For example, index 5 is " -Low disk space"
			// and gets DialogLowDiskSpace.
			StatsDataRow[] rows = new StatsDataRow[7]
			{
				new StatsDataRow(TestRows[rowIndex], EmptyRow),
				new StatsDataRow(TestRows[++rowIndex], stats.OverflowWarning.GetStrings("N2")),
				new StatsDataRow(TestRows[++rowIndex], stats.OverflowCritical.GetStrings("N2")),
				new StatsDataRow(TestRows[++rowIndex], stats.OverflowTolerance.GetStrings("N2")),
				new StatsDataRow(TestRows[++rowIndex], EmptyRow),
				new StatsDataRow(TestRows[++rowIndex], stats.DialogLowDiskSpace.GetStrings("N2")),
				new StatsDataRow(TestRows[++rowIndex], stats.DialogOutOfDiskSpace.GetStrings("N2"))
			};
			return new StatsData(TabName, rows);
		}
	}
}
