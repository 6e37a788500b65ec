/*
 * Describes a phased-array transducer by model, Serie, serial number, ProgrammationDate,
 * frequency, two axis layouts, its element list, elevation and housing, and compares transducers
 * by value across all of these.
 */
using System;
using BaseUtil.Net.Math;
using System.Collections.Generic;
using BaseUtil.Net.Collections;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        #region Methods

        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing may be null on either side. Frequency and Elevation use
            // tolerance, and the date compares exact ticks.
            return string.Equals(Model, other.Model) && string.Equals(Serie, other.Serie)
                && Equals(SerialNumber, other.SerialNumber) && ProgrammationDate.Equals(other.ProgrammationDate)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Frequency, other.Frequency) && Equals(PrimaryAxis, other.PrimaryAxis)
                && Equals(SecondaryAxis, other.SecondaryAxis)
                && BaseUtil.Net.Collections.Comparison.IsContentEqual(Elements, other.Elements) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Elevation, other.Elevation) && string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            // Null and non-matching types fail the type test and return false before the typed
            // comparison runs.
            return obj is PhasedArrayTransducerSetup && this.Equals(obj as PhasedArrayTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public string Model;
        public string Serie;
        public string SerialNumber;
        /// <summary>
        /// DateTime.Equals ignores Kind, so the same ticks stored as local time and as UTC count as
        /// equal.
        /// </summary>
        public DateTime ProgrammationDate;
        public double Frequency;
        /// <summary>
        /// Both axis layouts are compared through the static object.Equals, so a missing secondary
        /// axis matches only another missing one.
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        /// <summary>
        /// The whole list is compared through BaseUtil.Net.Collections.Comparison.IsContentEqual
        /// rather than SequenceEqual.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;
    #endregion
    }
}
