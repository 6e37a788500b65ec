/*
 * Defines reading and thickness descriptors, each with value equality and a deep Clone.
 * ReadingSetup holds a list of reading lists plus an identifier and compares the lists through the
 * static IsReadingsEquals helper. ThicknessSettingsSetup pairs a minimum and maximum thickness,
 * compared approximately through BaseUtil.Net.Math, with an optional ThicknessSourceSetup naming
 * two gate, event and peak selections, each of which may be unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R19.Setup.Enums;
using BaseMath = BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R19.Setup
{
    #region Readings Descriptors
    public class ReadingSetup : IEquatable<ReadingSetup>
    {
        #region Fields

        /// <summary>
        /// Starts as an empty list: Clone iterates it without a null test, and IsReadingsEquals
        /// reports false whenever either side is null.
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
            // Each inner list is copied into a new list, so adding or removing readings in the
            // clone does not affect the original; the ReadingType elements themselves are carried
            // over as they are.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId
            };
        }

        /// <summary>
        /// Compares two lists of reading lists position by position. Null on either side gives
        /// false, even when both are null, and the outer counts must match before any inner list is
        /// examined.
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
            
            for (int i = 0; i < readings1.Count; i++)
            {
                // Inner lists are compared in order, so [[A, B]] and [[B, A]] are unequal; a null
                // inner list in readings1 makes SequenceEqual throw ArgumentNullException.
                if (!readings1[i].SequenceEqual(readings2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Fields
    }
    #endregion Readings Descriptors

    public class ThicknessSettingsSetup
    {
        #region Public Fields

        public double MinimumThickness;
        public double MaximumThickness;
        public ThicknessSourceSetup ThicknessSource;

        #endregion

        public bool Equals(ThicknessSettingsSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Handles the case where only this side has no source; the opposite case is caught
            // below, where ThicknessSource.Equals(null) returns false.
            if (ThicknessSource == null && other.ThicknessSource != null)
                return false;

            // Thicknesses use the approximate comparison rather than ==, so values differing only
            // by tiny rounding still match; when both sources are null the last term is true.
            return
                BaseMath.Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) &&
                BaseMath.Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness) &&
                (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type check, so an instance of a derived class never equals a plain
            // ThicknessSettingsSetup through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ThicknessSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes only the two thicknesses, leaving ThicknessSource out; unchecked lets the
                // multiplication by 397 wrap on overflow even in a checked build.
                return (MinimumThickness.GetHashCode() * 397) ^ MaximumThickness.GetHashCode();
            }
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public ThicknessSettingsSetup Clone()
        {
            return new ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }
    }

    public class ThicknessSourceSetup
    {
        #region Public Fields
        public GateID? FirstGateId;
        public GateEventType? FirstEventType;
        public GatePeakType? FirstPeakType;

        public GateID? SecondGateId;
        public GateEventType? SecondEventType;
        public GatePeakType? SecondPeakType;
        #endregion

        public bool Equals(ThicknessSourceSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            
            // Each nullable comparison is lifted: two unset values are equal, and an unset value
            // never equals a set one.
            return
                FirstGateId == other.FirstGateId &&
                FirstEventType == other.FirstEventType &&
                FirstPeakType == other.FirstPeakType &&
                SecondGateId == other.SecondGateId &&
                SecondPeakType == other.SecondPeakType &&
                SecondEventType == other.SecondEventType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Nullable GetHashCode returns 0 for an unset value, so with all six fields unset
                // the result is just 17 multiplied by 31 six times, wrapped to 32 bits.
                int hash = 17;
                hash = hash * 31 + FirstGateId.GetHashCode();
                hash = hash * 31 + FirstEventType.GetHashCode();
                hash = hash * 31 + FirstPeakType.GetHashCode();
                hash = hash * 31 + SecondGateId.GetHashCode();
                hash = hash * 31 + SecondEventType.GetHashCode();
                hash = hash * 31 + SecondPeakType.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public ThicknessSourceSetup Clone()
        {
            // All six fields are nullable value types, so assignment copies them fully.
            return new ThicknessSourceSetup
            {
                FirstGateId = FirstGateId, 
                FirstEventType = FirstEventType,
                FirstPeakType = FirstPeakType,
                SecondGateId = SecondGateId,
                SecondPeakType = SecondPeakType,
                SecondEventType = SecondEventType
            };
        }
    }
}
