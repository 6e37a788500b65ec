/*
 * Stores readings as a list of ordered lists plus a list id, compares them by value and copies
 * them by rebuilding every inner list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R36.Setup.Enums;

namespace ModelSetupHistory.V1_0R36.Setup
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

            // Readings are checked before ReadingListId, so mismatching readings return false
            // without the id being looked at.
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
            // ToList gives each inner list a fresh instance, so adding or removing readings in the
            // copy leaves the original unaffected.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId,
            };
        }

        /// <summary>
        /// Returns false when either outer list is null, even when both are, so two ReadingSetup
        /// objects with null Readings are never equal.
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

            // Example: [[x, y], [z]] against [[y, x], [z]] fails at i = 0 because SequenceEqual is
            // order-sensitive; a null inner list throws.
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
