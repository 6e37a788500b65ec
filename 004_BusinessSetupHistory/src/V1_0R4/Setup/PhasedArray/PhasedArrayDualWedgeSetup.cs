using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
{
    /// <summary>
    /// Setup de la cuna de arreglo Phased array
    /// </summary>
    public class PhasedArrayDualWedgeSetup : System.IEquatable<PhasedArrayDualWedgeSetup>
    {
        /// <summary>
        /// Modelo de la cuna
        /// </summary>
        public string Model;

        /// <summary>
        /// Serie de la cuna
        /// </summary>
        public string Serie;

        /// <summary>
        /// Numero de serie de la cuna
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// Si la cuna tiene damping
        /// </summary>
        public bool Damping;

        /// <summary>
        /// Angulo de la cuna
        /// </summary>
        public double Angle;

        /// <summary>
        /// Angulo de techo de la cuna
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// Angulo de squint de la cuna
        /// </summary>
        public double SquintAngle;

        /// <summary>
        /// Altura de la cuna
        /// </summary>
        public double Height;

        /// <summary>
        /// Largo de la cuna
        /// </summary>
        public double Length;

        /// <summary>
        /// Ancho de de la cuna
        /// </summary>
        public double Width;

        /// <summary>
        /// Separacion del transductor de la cuna
        /// </summary>
        public double TransducerSeparation;

        /// <summary>
        /// velocidad de transmision en la cuna
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Offset de la cuna
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Strings compare through object.Equals, which is ordinal and case-sensitive and
            // treats two nulls as equal. Every measurement uses a tolerance of 1e-14. Offset
            // compares through its own Equals, and two null offsets count as equal.
            return
                Equals(Model, other.Model) &&
                Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                Damping == other.Damping &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                Equals(Offset, other.Offset);
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The as-cast turns null and unrelated types into null, which the typed overload
            // rejects. A derived type passes the cast, so it can equal this type.
            return Equals(obj as PhasedArrayDualWedgeSetup);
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
