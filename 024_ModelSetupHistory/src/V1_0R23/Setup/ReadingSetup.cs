/*
 * Holds a list of reading lists plus a list ID. It provides value equality and a copy that
 * duplicates each inner list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R23.Setup.Enums;

namespace ModelSetupHistory.V1_0R23.Setup
{
    public class ReadingSetup : IEquatable<ReadingSetup>
    {
        public List<List<ReadingType>> Readings = new List<List<ReadingType>>();
        public int ReadingListId;

        public bool Equals(ReadingSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (!IsReadingsEquals(Readings, other.Readings)) return false;
            // The list ID is checked only after the readings already match.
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
            // ToList on each inner list makes new lists, so the copy's reading lists can change
            // without touching this setup's.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId,
            };
        }

        /// <summary>
        /// Both outer lists must be non-null, and two nulls count as unequal. They must also have
        /// the same count, and then the inner lists are compared position by position. For example,
        /// [[A,B],[C]] against [[A],[B,C]] has a count of 2 on both sides, but the first pair
        /// differs, so the result is false.
        /// </summary>
        public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
        {
            if (readings1 == null || readings2 == null) return false;
            if (readings1.Count != readings2.Count) return false;
            for (int i = 0; i < readings1.Count; i++)
            {
                if (!readings1[i].SequenceEqual(readings2[i])) return false;
            }

            return true;
        }
    }
}
