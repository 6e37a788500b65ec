/*
 * Stores an ordered list of reading-type lists and a list identifier, with value equality and
 * copying. Equals checks for null and identity first, then passes the nested comparison to the
 * static IsReadingsEquals before comparing the identifier. Clone rebuilds both list levels, so the
 * copy's lists can be edited without touching the source.
 */
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R1.Setup
{
    public class ReadingSetup : System.IEquatable<ReadingSetup>
    {
        public List<List<Enums.ReadingType>> Readings = new List<List<Enums.ReadingType>>();
        public int ReadingListId;

        public bool Equals(ReadingSetup? other)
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

        public override bool Equals(object? other)
        {
            return Equals(other as ReadingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ReadingSetup Clone()
        {
            return new ReadingSetup()
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId
            };
        }

        /// <summary>
        /// If either argument is null the result is false, so two null lists never match. Otherwise
        /// the counts must agree and each inner list must match element by element in order, so
        /// [[x,y]] and [[y,x]] differ.
        /// </summary>
        public static bool IsReadingsEquals(List<List<Enums.ReadingType>> readings1,
                                            List<List<Enums.ReadingType>> readings2)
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
