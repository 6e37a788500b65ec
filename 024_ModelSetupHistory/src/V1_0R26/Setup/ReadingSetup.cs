/*
 * Holds a list of reading lists plus a list ID. It compares the nested lists element by element in
 * order, and deep-copies them.
 */
using ModelSetupHistory.V1_0R26.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R26.Setup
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

    public override bool Equals(object other) { return Equals(other as ReadingSetup); }
    public override int GetHashCode() { return base.GetHashCode(); }

    /// <summary>
    /// Each inner list is copied with ToList, so adding or removing readings in the clone leaves
    /// the source lists unchanged.
    /// </summary>
    public ReadingSetup Clone() =>
      new ReadingSetup
      {
        Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
        ReadingListId = ReadingListId
      };

    /// <summary>
    /// Returns false if either argument is null, even when both are. Otherwise the outer counts
    /// must match and each inner pair must be sequence-equal: [[a, b], [c]] equals [[a, b], [c]]
    /// but not [[a], [b, c]].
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

      for (var listIndex = 0; listIndex < readings1.Count; listIndex++)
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
