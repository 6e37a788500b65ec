using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Setup de la seccion de soldadura.
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        /// <summary>
        /// Height del weld section setup.
        /// </summary>
        public double Height;

        /// <summary>
        /// Determina si el weld section setup es igual a otro objeto.
        /// </summary>
        /// <param name="other">Otro objeto a comparar.</param>
        /// <returns>true si el weld section setup es igual a otro objeto.</returns>
        public bool Equals(WeldSectionSetup other)
        {
            // Only Height decides equality, within 1e-14. The object overload reaches this method
            // through an as-cast, so null or an unrelated type gives false.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        /// <summary>
        /// Determina si el weld section setup es igual a otro objeto.
        /// </summary>
        /// <param name="other">Otro objeto a comparar.</param>
        /// <returns>true si el weld section setup es igual a otro objeto.</returns>
        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        /// <summary>
        /// Obtiene un hashcode del weld section setup.
        /// </summary>
        /// <returns>Un código hash del weld section setup.</returns>
        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
