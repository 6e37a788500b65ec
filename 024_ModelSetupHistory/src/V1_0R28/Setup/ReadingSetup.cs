/*
 * Holds an id and a list of reading lists, with order-sensitive equality and a deep copy. Equals
 * first checks the nested lists through IsReadingsEquals, then the id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class ReadingSetup : IEquatable<ReadingSetup>
    {
        /// <summary>
        /// Starts as an empty outer list; Clone throws if it is null, and both Clone and
        /// IsReadingsEquals throw on a null inner list.
        /// </summary>
        public List<List<ReadingType>> Readings = new List<List<ReadingType>>();
        public int ReadingListId;

        /// <inheritdoc />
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

            if (!IsReadingsEquals(Readings, other.Readings))
            {
                return false;
            }

            // Reading setup equals
            return ReadingListId == other.ReadingListId;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ReadingSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        ///     Clone the <see cref="ReadingSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public ReadingSetup Clone()
        {
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(), ReadingListId = ReadingListId
            };
        }

        /// <summary>
        ///     Gets whether or not the parameter lists are equal.
        /// </summary>
        /// <param name="readings1">the first list</param>
        /// <param name="readings2">the second list</param>
        /// <returns>true if the lists are equal, false otherwise</returns>
        public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
        {
            // Either list being null gives false, even when both are null, so two setups with null
            // Readings are equal only when they are the same instance.
            if (readings1 == null || readings2 == null)
            {
                return false;
            }

            // Example: [[A, B], [C]] against [[A, B], [C]] passes, while [[A], [B]] against [[B],
            // [A]] fails at index 0, since positions are compared one to one.
            if (readings1.Count != readings2.Count)
            {
                return false;
            }

            for (int listIndex = 0; listIndex < readings1.Count; listIndex++)
            {
                if (!readings1[listIndex].SequenceEqual(readings2[listIndex]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
