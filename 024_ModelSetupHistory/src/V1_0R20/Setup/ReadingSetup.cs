/*
 * Holds a list of reading-type lists plus a list identifier. Equality goes through the
 * order-sensitive IsReadingsEquals, and Clone builds fresh outer and inner lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R20.Setup.Enums;
using BaseMath = BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R20.Setup
{
    public class ReadingSetup : IEquatable<ReadingSetup>
    {
        #region Fields

        /// <summary>
        /// Each inner list is compared and copied as a unit; the outer list starts empty, not null.
        /// </summary>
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

            // Two setups whose Readings are both null compare unequal here unless they are the
            // same instance, because IsReadingsEquals rejects any null.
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
            return base.GetHashCode(); //To disable "Overrides Add GetHashCode" warning
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public ReadingSetup Clone()
        {
            // ToList on each inner list gives the clone its own lists, so adding or removing
            // readings there leaves the source untouched.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId
            };
        }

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
            
            for (int i = 0; i < readings1.Count; i++)
            {
                // Order matters, so inner lists [A, B] and [B, A] differ. A null inner list makes
                // SequenceEqual throw ArgumentNullException.
                if (!readings1[i].SequenceEqual(readings2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Fields
    }
}
