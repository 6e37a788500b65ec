/*
 * Holds reading types grouped into ordered lists, plus a list ID. Equality compares every inner
 * list in order and then the ID, and Clone copies each inner list.
 */
using ModelSetupHistory.V1_0R35.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class ReadingSetup : IEquatable<ReadingSetup>
    {
        public List<List<ReadingType>> Readings = new List<List<ReadingType>>();
        public int ReadingListId;

        #region EqualityComparison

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

        #endregion
        
        #region Cloning method

        public ReadingSetup Clone()
        {
            // ToList on each inner list gives the copy its own lists; the enum values inside need
            // no cloning.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId
            };
        }
        #endregion

        #region Helper methods

        public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
        {
            // Either list being null returns false, even when both are null, so two setups with
            // null Readings are equal only when they are the same instance.
            if (readings1 == null || readings2 == null)
            {
                return false;
            }

            if (readings1.Count != readings2.Count)
            {
                return false;
            }
            // Inner lists are compared pairwise by index and element order, e.g. [[A,B],[C]]
            // equals [[A,B],[C]] but not [[B,A],[C]], while [[A,B,C]] already failed on count. A
            // null inner list makes SequenceEqual throw ArgumentNullException.
            for (var i = 0; i < readings1.Count; i++)
            {
                if (!readings1[i].SequenceEqual(readings2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
