using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Setup de la curva de ganancia en tiempo corregida
    /// </summary>
    public class TimeCorrectedGainCurveSetup : System.IEquatable<TimeCorrectedGainCurveSetup>
    {
        /// <summary>
        /// Indexador
        /// </summary>
        public int TCGIndex;

        /// <summary>
        /// Si la curva esta sincronizada
        /// </summary>
        public bool IsSynchro;

        /// <summary>
        /// Lista de puntos de ganancia
        /// </summary>
        public List<TimeCorrectedGainPointSetup> Points = new List<TimeCorrectedGainPointSetup>();

        /// <summary>
        /// Determina si curva de ganancia es igual otro objeto.
        /// </summary>
        /// <param name="other"></param>
        /// <returns>true si es igual al otro objeto.</returns>
        public bool Equals(TimeCorrectedGainCurveSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Points are compared in order with SequenceEqual, so the same points in a different
            // order make the curves unequal. SequenceEqual throws ArgumentNullException if either
            // Points list is null; the field starts as an empty list.
            return TCGIndex == other.TCGIndex &&
                IsSynchro == other.IsSynchro &&
                Points.SequenceEqual(other.Points);
        }

        /// <summary>
        /// Determina si la curva de ganancia es igual a otro objeto.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>true si esIgual a otro objeto.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainCurveSetup);
        }

        /// <summary>
        /// Obtiene el hash code de la curva de ganancia.
        /// </summary>
        /// <returns>Hash Code.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
