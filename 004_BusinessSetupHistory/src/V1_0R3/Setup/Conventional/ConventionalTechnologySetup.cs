/*
 * Collects the connectors of a conventional setup in order, and treats two setups as equal when
 * their connector lists match element by element.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BaseUtil.Net.Collections;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        #region Methods

        public ConventionalTechnologySetup()
        {
            // Because the list starts empty, Equals can call SequenceEqual without a null check;
            // SequenceEqual throws if either list has been set to null.
            Connectors = new List<ConventionalConnectorSetup>();
        }

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual compares through ConventionalConnectorSetup.Equals and requires the
            // same count and order, so swapping two connectors makes the setups unequal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalTechnologySetup && this.Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public List<ConventionalConnectorSetup> Connectors;
    #endregion
    }
}
