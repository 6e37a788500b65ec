using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Setup de un punto de la curva de ganancia en tiempo corregida
    /// </summary>
    public class TimeCorrectedGainPointSetup : System.IEquatable<TimeCorrectedGainPointSetup>
    {
        /// <summary>
        /// Tiempo del punto
        /// </summary>
        public double Time;

        /// <summary>
        /// Ganancia del punto
        /// </summary>
        public double Gain;

        /// <summary>
        /// Determina si el punto de ganancia es igual a otro objeto.
        /// </summary>
        /// <param name="other"></param>
        /// <returns>true si es igual al otro objeto.</returns>
        public bool Equals(TimeCorrectedGainPointSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Time and Gain use the math helper's default tolerance rather than the 1e-14 passed
            // in several other setups.
            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        /// <summary>
        /// Determina si el punto de ganancia es igual a otro objeto.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>true si es igual al otro objeto.</returns>
        public override bool Equals(object obj)
        {
            // Null or an unrelated type becomes null through the as-cast and gives false.
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        /// <summary>
        /// Obtiene el hash code del punto de ganancia.
        /// </summary>
        /// <returns>Hash Code.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
