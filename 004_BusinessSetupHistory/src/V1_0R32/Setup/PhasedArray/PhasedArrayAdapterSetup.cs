/*
 * Describes an adapter by its Model text and the phased-array and conventional connector lists it
 * carries, and gives it value equality over those three parts. Each phased-array connector's own
 * equality compares its Adapter back through this class, so adapter comparisons nest inside
 * connector comparisons.
 */
using System;
using System.Collections.Generic;

using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R32.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup:IEquatable<PhasedArrayAdapterSetup>
    {
        #region Properties

        public String Model;
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();
        #endregion

        #region Public functions

        /// <summary>
        /// Model is compared first, so a Model mismatch skips both connector-list comparisons.
        /// </summary>
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            { return true; }

            // Model may be null on either side; two null Models count as equal. Connector lists are
            // compared through Comparison.IsContentEqual.
            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // The as cast turns a null or a foreign object into null, which short-circuits to
            // false before the typed comparison runs.
            PhasedArrayAdapterSetup adapter = other as PhasedArrayAdapterSetup;
            return adapter != null && Equals(adapter);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}
