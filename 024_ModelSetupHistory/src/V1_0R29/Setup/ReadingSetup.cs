/*
 * Holds a reading list identifier and a list of reading rows. Rows are compared in order and
 * copied one by one.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Enums;

    public class ReadingSetup : IEquatable<ReadingSetup>
    {
        public int ReadingListId;
        public List<List<ReadingType>> Readings = new List<List<ReadingType>>();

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
            // Readings are compared first, and the identifier is checked only when they match.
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
            // Each inner list is copied with ToList, so a change to a row in the copy does not
            // reach the original's rows.
            return new ReadingSetup()
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId,
            };
        }

        /// <summary>
        /// Two null arguments return false, just as one null does. Otherwise the counts must match
        /// and each row must match in order: [[A,B],[C]] equals [[A,B],[C]] but not [[B,A],[C]].
        /// </summary>
        public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
        {
            if (readings1 == null || readings2 == null)
                return false;
            if (readings1.Count != readings2.Count)
                return false;
            for (int i = 0; i < readings1.Count; i++)
            {
                if (!readings1[i].SequenceEqual(readings2[i]))
                    return false;
            }
            return true;
        }
    }
}
