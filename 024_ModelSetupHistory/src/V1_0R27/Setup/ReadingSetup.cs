/*
 * Holds readings as a list of reading lists plus a list ID, with an order-sensitive comparison and
 * a copy that rebuilds every inner list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class ReadingSetup : System.IEquatable<ReadingSetup>
    {
        public List<List<ReadingType>> Readings = new List<List<ReadingType>>();
        public int ReadingListId;

        public bool Equals(ReadingSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            if (!IsReadingsEquals(this.Readings, other.Readings))
                return false;
            if (this.ReadingListId != other.ReadingListId)
                return false;

            return true;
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
            // Each inner list is copied with ToList, so editing a reading list on the copy leaves
            // the original's lists intact.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId
            };
        }

        /// <summary>
        /// Unlike the other setups, a null outer list gives false here, even when both are null.
        /// Otherwise the counts must match and each inner list must match in order: [[x, y], [z]]
        /// equals itself but not [[x], [y, z]], which fails at index 0.
        /// </summary>
        public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
        {
            if (readings1 == null || readings2 == null)
                return false;

            if (readings1.Count != readings2.Count)
                return false;

            for (int i = 0; i < readings1.Count; i++)
            {
                if (!(readings1[i]).SequenceEqual(readings2[i]))
                    return false;
            }
            return true;
        }
    }
};
