/*
 * Stores readings as a list of reading-type lists plus a list identifier. Equality compares the
 * nested lists position by position and then the identifier, and Clone copies each inner list so
 * that the copy's lists can be changed independently.
 */
using System.Collections.Generic;
using System.Linq;
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    public class ReadingSetup : System.IEquatable<ReadingSetup>
    {
        public List<List<Enums.ReadingType>> Readings = new List<List<Enums.ReadingType>>();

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
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId
            };
        }

        /// <summary>
        /// Order counts at both levels, so [[A, B]] and [[B, A]] are unequal. Unlike
        /// Utils.AreListEquals, two null outer lists count as unequal here, and a null inner list
        /// makes SequenceEqual throw.
        /// </summary>
        public static bool IsReadingsEquals(List<List<Enums.ReadingType>> readings1, List<List<Enums.ReadingType>> readings2)
        {
            if (readings1 == null || readings2 == null)
            {
                return false;
            }

            if (readings1.Count != readings2.Count)
            {
                return false;
            }

            for (int i =0; i < readings1.Count; i++)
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
