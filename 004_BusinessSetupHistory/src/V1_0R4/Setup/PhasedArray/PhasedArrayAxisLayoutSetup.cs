using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
{
    /// <summary>
    /// Setup de eje del Phased array layout.
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : System.IEquatable<PhasedArrayAxisLayoutSetup>
    {
        /// <summary>
        /// Tipo de Layout del Phased array axis layout setup.
        /// </summary>
        public PhasedArrayAxisLayoutType Type;

        /// <summary>
        /// Largo del casing del Phased array axis layout setup.
        /// </summary>
        public double CasingLength;

        /// <summary>
        /// Largo entre elementos del Phased array axis layout setup.
        /// </summary>
        public double ElementGap;

        /// <summary>
        /// Largo del elemento del Phased array  axis layout setup.
        /// </summary>
        public double ElementLength;

        /// <summary>
        /// Cantidad de elementos del Phased array axis layout setup.
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        /// Punto de referencia del Phased array axis layout setup.
        /// </summary>
        public double ReferencePoint;

        /// <summary>
        /// Determina si el objeto this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Type and ElementQuantity must match exactly. The three lengths and the reference
            // point match within 1e-14, so values that differ only by rounding in the last digits
            // still count as equal.
            return Type.Equals(other.Type) &&
                Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                ElementQuantity.Equals(other.ElementQuantity) &&
                Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        /// <summary>
        /// Determina si el objeto this es igual a other.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Null or a non-matching type becomes null through the as-cast and is rejected by the
            // typed overload.
            return Equals(obj as PhasedArrayAxisLayoutSetup);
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
