/*
 * Holds a list of reading lists plus a list ID. Equals first checks the nested lists through the
 * static IsReadingsEquals and only then compares ReadingListId. Clone copies both the outer list
 * and each inner list.
 */
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class ReadingSetup : System.IEquatable<ReadingSetup>
    {
        public List<List<ReadingType>> Readings = new List<List<ReadingType>>();
        public int ReadingListId;

        public bool Equals(ReadingSetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // A null Readings on either side makes IsReadingsEquals return false, so two instances
            // that both hold null are unequal unless they are the same object.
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

        public ReadingSetup Clone()
        {
            // ToList on each inner list gives the copy its own outer and inner lists, so changing
            // a reading list in the clone leaves the source untouched; the elements themselves are
            // carried over as they are.
            return new ReadingSetup
            {
                Readings       = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId  = ReadingListId
            };
        }

        public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
        {
            // Unlike Utils.AreListEquals, two null arguments give false here.
            if(readings1 == null || readings2 == null)
            {
                return false;
            }

            if(readings1.Count != readings2.Count)
            {
                return false;
            }

            // Inner lists are compared by position and order: [[A, B], [C]] equals [[A, B], [C]],
            // but [[A, B]] and [[B, A]] differ. A null inner list throws from SequenceEqual.
            for(var i = 0; i < readings1.Count; i++)
            {
                if(!readings1[i].SequenceEqual(readings2[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
