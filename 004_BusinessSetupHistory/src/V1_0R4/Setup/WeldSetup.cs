using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Setup de la soldadura.
    /// </summary>
    public class WeldSetup : System.IEquatable<WeldSetup>
    {
        /// <summary>
        /// Material del weld setup.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Tipo del weld setup.
        /// </summary>
        public WeldType WeldType;

        /// <summary>
        /// Simetria del weld setup.
        /// </summary>
        public WeldSymmetry WeldSymmetry;

        /// <summary>
        /// Offset del weld setup.
        /// </summary>
        public double Offset;

        /// <summary>
        /// Seccion de relleno del weld setup.
        /// </summary>
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();

        /// <summary>
        /// Seccion de pasada para componente en caliente del weld setup.
        /// </summary>
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();

        /// <summary>
        /// Seccion de pasada final del weld setup.
        /// </summary>
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();

        /// <summary>
        /// Seccion de raiz del weld setup.
        /// </summary>
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        /// <summary>
        /// Determina si un weld setup es igual a un objeto.
        /// </summary>
        /// <param name="other">Objeto a comparar.</param>
        /// <returns>true si es igual al weld setup.</returns>
        public bool Equals(WeldSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Material and the four sections compare through object.Equals. That call treats two
            // nulls as equal and otherwise uses each object's own Equals. The fields start
            // non-null, so a new setup compares field by field. Offset matches within 1e-14, and
            // the two enums must match exactly.
            return Equals(Material, other.Material) &&
                   WeldType == other.WeldType &&
                   WeldSymmetry == other.WeldSymmetry &&
                   Comparison.AreApproximatelyEqual(Offset, other.Offset, 1e-14) &&
                   Equals(Fill, other.Fill) &&
                   Equals(HotPass, other.HotPass) &&
                   Equals(LandForCrossPenetration, other.LandForCrossPenetration) &&
                   Equals(Root, other.Root);
        }

        /// <summary>
        /// Determina si un weld setup es igual a un objeto.
        /// </summary>
        /// <param name="other">Objeto a comparar.</param>
        /// <returns>true si es igual al weld setup.</returns>
        public override bool Equals(object other)
        {
            // Null or an unrelated type becomes null through the as-cast and gives false.
            return Equals(other as WeldSetup);
        }

        /// <summary>
        /// Obtiene un hashcode del weld setup.
        /// </summary>
        /// <returns>Un código hash del weld setup.</returns>
        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}
