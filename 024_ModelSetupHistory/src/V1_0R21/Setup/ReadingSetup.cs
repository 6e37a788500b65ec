/*
 * Holds a list of reading lists together with its list ID, and compares and copies the readings
 * element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ModelSetupHistory.V1_0R21.Setup;
using ModelSetupHistory.V1_0R21.Setup.Layout;
using ModelSetupHistory.V1_0R21.Setup.Enums;
using ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Descriptors;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R21.Setup
{
	public class ReadingSetup : IEquatable<ReadingSetup>
	{
		public List<List<ReadingType>> Readings = new List<List<ReadingType>>();
		public int ReadingListId;

		public bool Equals(ReadingSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Both levels are compared in order, so [[A, B], [C]] equals another [[A, B], [C]] but
			// not [[B, A], [C]].
			if (!IsReadingsEquals(Readings, other.Readings))
			{
				return false;
			}

			return ReadingListId == other.ReadingListId;
		}

		public override bool Equals(object other)
		{
			return Equals(other as ReadingSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public ReadingSetup Clone()
		{
			// Both the outer list and each inner list are new, so adding or removing readings in
			// the copy leaves this setup unchanged.
			var clonedReadings = Readings.Select(readingList => readingList.ToList()).ToList();

			return new ReadingSetup
			{
				Readings = clonedReadings,
				ReadingListId = ReadingListId
			};
		}

		public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
		{
			// A null on either side gives false, so two setups whose Readings are both null are
			// unequal unless they are the same instance.
			if (readings1 == null || readings2 == null)
			{
				return false;
			}

			if (readings1.Count != readings2.Count)
			{
				return false;
			}
			for (int i = 0; i < readings1.Count; i++)
			{
				if (!readings1[i].SequenceEqual(readings2[i]))
				{
					return false;
				}
			}

			return true;
		}
	};
}
