/*
 * Describes a pair of gate selections, first and second, each a gate id with an event type and a
 * peak type, and any of the three may be left unset. All six fields are nullable value types,
 * which lets Equals use lifted ==, GetHashCode fold them with 17 and 31, and Clone copy them by
 * simple assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R21.Setup.Enums;
using BaseMath = BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class ThicknessSourceSetup
    {
        #region Public Fields
        /// <summary>
        /// Each field is nullable, and null means that part is not set.
        /// </summary>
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
            
            // Lifted == on nullables: two nulls are equal, while null against a value is not.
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
            // as turns an argument of any other type into null, and null compares unequal.
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // An unset field hashes to 0 through Nullable<T>.GetHashCode. For a fully unset
                // instance the running value goes 17, 527, 16337, 506447, 15699857, 486695567,
                // then wraps under unchecked to -2092306607. A set field whose value hashes to 0
                // adds the same as an unset one, while Equals keeps the two apart.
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
            // Every field is a Nullable<T> value type, so assignment already gives the clone its
            // own copy.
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
