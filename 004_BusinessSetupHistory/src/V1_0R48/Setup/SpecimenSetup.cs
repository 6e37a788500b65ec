/*
 * Holds a specimen's part type with its plate, pipe and bar setups, and compares two instances
 * member by member. The object overload forwards to the typed Equals through an as-cast, so an
 * object of another type becomes null and compares unequal.
 */
using System;
using BusinessSetupHistory.V1_0R48.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// Type of the part
        /// </summary>
        public PartType PartType;

        /// <summary>
        /// Setup of plate parameters
        /// </summary>
        public PlateSetup Plate;

        /// <summary>
        /// Setup of pipe parameters
        /// </summary>
        public PipeSetup Pipe;

        /// <summary>
        /// Setup of bar parameters
        /// </summary>
        public BarSetup Bar;

        #region Public methods
       
        public bool Equals(SpecimenSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The static object.Equals used for the three setups treats two nulls as equal and one
            // null as unequal, and otherwise calls the setup's own Equals.
            return PartType == other.PartType && Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(Bar, other.Bar);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
