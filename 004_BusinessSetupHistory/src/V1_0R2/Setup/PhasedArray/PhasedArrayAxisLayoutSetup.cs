using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R2.Setup.PhasedArray
{
    /// <summary>
    /// Agencement des éléments selon un axe.
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        /// <summary>
        /// Type d'orientation de l'axe.
        /// </summary>
        /// <remarks> Exemple: Azimut, longitudinal, circonférentiel </remarks>
        public PhasedArrayAxisLayoutType Type;

        /// <summary>
        /// Longueur du boîtier [mm].
        /// </summary>
        public double CasingLength;

        /// <summary>
        /// Distance entre les éléments [mm].
        /// </summary>
        public double ElementGap;

        /// <summary>
        /// Longueur des éléments [mm].
        /// </summary>
        public double ElementLength;

        /// <summary>
        /// Nombre d'éléments.
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        /// Point de référence de la sonde, à partir duquel la position de chaque élément est calculée.
        /// </summary>
        public double ReferencePoint;

        /// <inheritdoc />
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

            // Type and ElementQuantity compare exactly. The four lengths in mm use the 1e-14
            // tolerance. A change in element count or layout type counts as a change even when all
            // sizes match.
            return Type.Equals(other.Type) && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                                            && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) && ElementQuantity.Equals(other.ElementQuantity) &&
                                            Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // null or another type gives false before the typed overload is reached.
            var item = obj as PhasedArrayAxisLayoutSetup;
            return item != null && Equals(item);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
