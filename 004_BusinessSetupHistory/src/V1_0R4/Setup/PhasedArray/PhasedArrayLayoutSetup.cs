using System.Collections.Generic;
using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
{
    /// <summary>
    /// Setup del Layout del Phased array.
    /// </summary>
    public class PhasedArrayLayoutSetup : System.IEquatable<PhasedArrayLayoutSetup>
    {
        /// <summary>
        /// Tipo de Layout del Phased array layout setup.
        /// </summary>
        public PhasedArrayLayoutType Type;

        /// <summary>
        /// Ancho del Phased array layout setup.
        /// </summary>
        public double Width;

        /// <summary>
        /// Lista de ejes del Xn axis.
        /// </summary>
        public List<PhasedArrayAxisLayoutSetup> Axes = new List<PhasedArrayAxisLayoutSetup>();

        /// <summary>
        /// Determina si el objeto this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(PhasedArrayLayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Type must match exactly, Width uses the math helper's default tolerance, and Axes go
            // through the collections helper rather than SequenceEqual.
            return Type.Equals(other.Type) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Width, other.Width) &&
                BaseUtil.Net.Collections.Comparison.IsContentEqual(Axes, other.Axes);
        }

        /// <summary>
        /// Determina si el objeto this es igual a other.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Null or an unrelated type becomes null through the as-cast and is rejected by the
            // typed overload.
            return Equals(obj as PhasedArrayLayoutSetup);
        }

        /// <summary>
        /// Obtiene el hascode del objeto.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
