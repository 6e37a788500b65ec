namespace ModelSetupHistory.V1_0R31.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using ModelSetupHistory.V1_0R31.Setup.Enums;

	public class ReadingSetup : IEquatable<ReadingSetup>
	{
		/// <summary>
		/// The order of the outer list and the order of each inner list both count for equality.
		/// </summary>
		public List<List<ReadingType>> Readings = new List<List<ReadingType>>();

		public int ReadingListId;

		/// <summary>
		/// Determines whether the specified <see cref="ReadingSetup" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="ReadingSetup" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="ReadingSetup" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ReadingSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// A null Readings on either side makes the setups unequal, even when both are null.
			if (!IsReadingsEquals(this.Readings, other.Readings))
			{
				return false;
			}

			return this.ReadingListId == other.ReadingListId;
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			return this.Equals(other as ReadingSetup);
		}

		/// <summary>
		/// Should overide hasCode when Equals is overidden.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <returns>
		/// A new copy.
		/// </returns>
		public ReadingSetup Clone()
		{
			// Each inner list is copied with ToList, so the copy shares no list with this
			// instance.
			return new ReadingSetup
			{
				Readings = this.Readings.Select(readingList => readingList.ToList()).ToList(),
				ReadingListId = ReadingListId
			};
		}

		/// <summary>
		/// Null on either side returns false. Counts must match; then each pair of inner lists must
		/// be SequenceEqual. For example, two outer lists of 2 items each are equal only when both
		/// inner pairs match element by element, in order.
		/// </summary>
		public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
		{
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
	}
}
