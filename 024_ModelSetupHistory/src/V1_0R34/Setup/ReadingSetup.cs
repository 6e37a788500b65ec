/*
 * Holds readings as a list of reading-type lists plus a list ID, compares them with an ordered
 * nested comparison, and copies them two levels deep.
 */
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R34.Setup.Enums;


namespace ModelSetupHistory.V1_0R34.Setup
{
    public class ReadingSetup : System.IEquatable<ReadingSetup>
    {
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
            // Creates new outer and inner lists, so adding or removing readings in the copy leaves
            // the original untouched. A null Readings throws here.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),     
                ReadingListId = ReadingListId
            };
        }

        /// <summary>
        /// Unlike Utils.AreListEquals, a null outer list on either side gives false, so two setups
        /// whose Readings are both null are unequal. A null inner list makes SequenceEqual throw.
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

            // Inner lists are matched by index and in order, so [[x, y], [z]] equals [[x, y], [z]]
            // but not [[y, x], [z]] or [[z], [x, y]].
            for (int readingIndex = 0; readingIndex < readings1.Count; readingIndex++)
            {
                if (!readings1[readingIndex].SequenceEqual(readings2[readingIndex]))
                {
                    return false;
                }
            }

            return true;
        }

        public List<List<ReadingType>> Readings = new List<List<ReadingType>>();
        public int ReadingListId;
    }
}
