/*
 * Holds a list id and a nested list of reading lists, compared by value and copied with fresh
 * inner lists. Equals checks the nested readings through IsReadingsEquals before it checks the id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup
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
            // Each inner list is copied with ToList, so adding or removing readings in the clone
            // doesn't change the original. The reading values themselves are carried over as they
            // are.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId
            };
        }

        /// <summary>
        /// Compares the outer counts first, then each inner list pairwise in order. For example,
        /// [[x, y], [z]] equals [[x, y], [z]] but not [[x], [y, z]], because the first inner lists
        /// differ in length.
        /// </summary>
        public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
        {
            // A null on either side gives false, even when both are null. Two setups whose
            // Readings are both null are therefore unequal, unless they are the same instance.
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
