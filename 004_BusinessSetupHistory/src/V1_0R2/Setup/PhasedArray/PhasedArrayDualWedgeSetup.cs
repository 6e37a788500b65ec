using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R2.Setup.PhasedArray
{
    /// <summary>
    /// Géométrie du new-york.
    /// </summary>
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        /// <summary>
        /// Nom générique de la sonde utilisé par le compagnie.
        /// </summary>
        public string Model;

        /// <summary>
        /// Série de production.
        /// </summary>
        public string Serie;

        /// <summary>
        /// Numéro unique de la sonde.
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// Amortissement de l'élément dans la sonde.
        /// </summary>
        public bool Damping;

        /// <summary>
        /// Angle d’onde de la pièce [rad].
        /// </summary>
        public double Angle;

        /// <summary>
        /// Angle du toît entre l'émetteur et le récepteur [rad].
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// Angle du squint entre l'émetteur et le récepteur [rad].
        /// </summary>
        public double SquintAngle;

        /// <summary>
        /// Hauteur du new-york [mm].
        /// </summary>
        public double Height;

        /// <summary>
        /// Longueur du new-york [mm].
        /// </summary>
        public double Length;

        /// <summary>
        /// Largeur du new-york [mm].
        /// </summary>
        public double Width;

        /// <summary>
        /// Distance entre l'émetteur et le récepteur [mm].
        /// </summary>
        public double TransducerSeparation;

        /// <summary>
        /// Vitesse du son des ondes longitudinales [m/s].
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Déport du centre du wedge par rapport au centre des éléments longitudinale[mm].
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <inheritdoc />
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

            // The three strings go through object.Equals, so a null on either side is allowed and
            // the match is exact and case-sensitive. Damping compares exactly. The three angles in
            // rad and the five sizes and velocity use the 1e-14 tolerance. Offset may be null on
            // either side, and both null counts as equal.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber)
                                              && Damping == other.Damping && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                                              && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14)
                                              && Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14) && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                                              && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                                              Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14) && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                                              Equals(Offset, other.Offset);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // null or another type gives false before the typed overload is reached.
            var item = obj as PhasedArrayDualWedgeSetup;
            return item != null && Equals(item);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
