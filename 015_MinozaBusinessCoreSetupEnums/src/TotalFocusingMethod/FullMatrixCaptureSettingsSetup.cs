using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Minoza.BusinessCore.Setup.Enums;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Represents a full matrix capture settings setup.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        #region Fields

        /// <summary>
        /// Instrument ID of the connected acquisition module.
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Analog gain of the group. Unit: decibel.
        /// </summary>
        public double AnalogGain;

        /// <summary>
        /// The connector identifier of the selected connector on which is/are(for multiple stack group) connected the active probe(s)/wedge(s).
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Pulse width of the current group. Unit: seconds.
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Pulser frequency of the current group. Unit: Hertz
        /// </summary>
        public double PulserFrequency;

        /// <summary>
        /// List of all the active pulsers for the current group.
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// List of all the receivers for the current group.
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Mode of the group.
        /// </summary>
        public FmcMode FmcMode;

        /// <summary>
        /// TX Matrix sparsity of the group.
        /// </summary>
        public TxMatrixSparsityType TxMatrixSparsity;

        /// <summary>
        /// Filter settings of the current group.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        /// Type of data captured by a acquisition module during a scan. The different type of matrix capture are used to know the way we have to calculate the lines numbers by transmitter.
        /// </summary>
        public MatrixCaptureType MatrixCaptureType;

        #endregion

        #region IEquatable<FullMatrixCaptureSettingsSetup>

        /// <summary>
        /// Check if other setup are equals to this.
        /// </summary>
        /// <param name="other"> Others setup.</param>
        /// <returns>TRUE if the settings are the same.</returns>
        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Pulsers and Receivers have no initializer, so they start null: they match when both
            // are null, and differ when only one is. Otherwise they must match element by
            // element in order. A null Filter on this side throws NullReferenceException. Gain,
            // width and frequency use the default tolerance; ids and enums are exact.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                   && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                   && SetupListEquality.AreEqual(Pulsers, other.Pulsers)
                   && SetupListEquality.AreEqual(Receivers, other.Receivers)
                   && FmcMode == other.FmcMode
                   && TxMatrixSparsity == other.TxMatrixSparsity
                   && Filter.Equals(other.Filter)
                   && MatrixCaptureType == other.MatrixCaptureType;
        }

        #endregion

        #region Override of Object

        /// <summary>
        /// Check if two setup are equal.
        /// </summary>
        /// <param name="obj">An object to compare.</param>
        /// <returns>Are the objects equal.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // This exact type check means a subclass instance never equals a base instance, unlike
            // the as-cast used by most other setups.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        /// <summary>
        /// Basic implemenation of the hashcode.
        /// </summary>
        /// <returns>A hashcode.</returns>
        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal settings always share this hash.
            return Identifier;
        }

        #endregion
    }
}
