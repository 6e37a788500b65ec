/*
 * Describes one inspection group: its ID, correction and unit types, names, data source, gate and
 * context choices, and the nested reading, thickness, C-scan source and position setups. Equals
 * compares the plain fields exactly. Nested setups may be null on either side. Clone copies the
 * plain fields and clones each nested setup that is present, so the copy shares no mutable state
 * with the original.
 */
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class GroupSetup : IEquatable<GroupSetup>
	{
		public uint ID;

		public UltrasoundCorrectionType UltrasoundCorrectionType;

		public UltrasoundUnitType UltrasoundUnitType;

		public string UserName;

		public string AutoName;

		public bool TimeCorrectedGainIsModificationByContext;

		public DataSourceType DataSource;

		public bool GatesByContext;

		public uint CurrentGateID;

		public ReadingSetup ReadingSetup;

		public ThicknessSettingsSetup ThicknessSettings;

		public List<CScanSourceSetup> CScanSources;

		public GroupPositionSetup GroupPositions;

		public int CurrentContextID;

		/// <summary>
		/// UserName and AutoName are compared with ==, so they match on content and two nulls are
		/// equal. CurrentGateID and CurrentContextID must match exactly.
		/// </summary>
		public bool Equals(GroupSetup other)
		{
			if (other == null)
			{
				return false;
			}
			// A reference match returns true without reading any field.
			if (this == other)
			{
				return true;
			}
			// CScanSources must be in the same order, and two null lists match. ReadingSetup,
			// ThicknessSettings and GroupPositions go through the static object.Equals, which
			// accepts nulls.
			if (ID != other.ID || UltrasoundCorrectionType != other.UltrasoundCorrectionType || UltrasoundUnitType != other.UltrasoundUnitType || UserName != other.UserName || AutoName != other.AutoName || TimeCorrectedGainIsModificationByContext != other.TimeCorrectedGainIsModificationByContext || DataSource != other.DataSource || GatesByContext != other.GatesByContext || CurrentGateID != other.CurrentGateID || !Equals(ReadingSetup, other.ReadingSetup) || !Equals(ThicknessSettings, other.ThicknessSettings) || !(CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) || !Equals(GroupPositions, other.GroupPositions) || CurrentContextID != other.CurrentContextID)
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as GroupSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Each C-scan source is cloned into a new list. A null CScanSources stays null.
		/// </summary>
		public GroupSetup Clone()
		{
			List<CScanSourceSetup> list = CScanSources?.Select(item => item.Clone()).ToList();
			// ReadingSetup, ThicknessSettings and GroupPositions are cloned through ?., so a
			// missing nested setup stays missing in the copy instead of throwing.
			return new GroupSetup
			{
				ID = ID,
				UltrasoundCorrectionType = UltrasoundCorrectionType,
				UltrasoundUnitType = UltrasoundUnitType,
				UserName = UserName,
				AutoName = AutoName,
				TimeCorrectedGainIsModificationByContext = TimeCorrectedGainIsModificationByContext,
				DataSource = DataSource,
				GatesByContext = GatesByContext,
				CurrentGateID = CurrentGateID,
				ReadingSetup = ReadingSetup?.Clone(),
				ThicknessSettings = ThicknessSettings?.Clone(),
				CScanSources = list,
				GroupPositions = GroupPositions?.Clone(),
				CurrentContextID = CurrentContextID
			};
		}
	}
}
