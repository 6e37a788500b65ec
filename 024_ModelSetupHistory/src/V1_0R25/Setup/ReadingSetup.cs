/*
 * Holds a list of reading lists plus a list ID. Equality compares each inner list in order through
 * IsReadingsEquals, and Clone copies both levels of lists.
 */
using ModelSetupHistory.V1_0R25.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class ReadingSetup : IEquatable<ReadingSetup>
    {
        public List<List<ReadingType>> Readings = new List<List<ReadingType>>();

        public int ReadingListId;

        #region IEquatable
        public bool Equals(ReadingSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Returning early here skips the ID check when the reading lists already differ.
            if(!IsReadingsEquals(Readings, other.Readings))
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
        #endregion

        public ReadingSetup Clone()
        {
            return new ReadingSetup()
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId,
            };
        }

        /// <summary>
        /// Returns false when either argument is null, including when both are null. Otherwise the
        /// counts must match and each inner pair must match in order: [[x, y], [z]] equals [[x, y],
        /// [z]] but not [[y, x], [z]] or [[x, y]].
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

            for (var i = 0; i < readings1.Count; i++)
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
