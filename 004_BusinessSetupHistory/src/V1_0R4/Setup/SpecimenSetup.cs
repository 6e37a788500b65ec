using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Setup de la pieza a inspeccionar.
    /// </summary>
    public class SpecimenSetup : System.IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// Tipo de pieza.
        /// </summary>
        public PartType PartType;

        /// <summary>
        /// Setup de la placa.
        /// </summary>
        public PlateSetup Plate;

        /// <summary>
        /// Setup del tubo.
        /// </summary>
        public PipeSetup Pipe;

        /// <summary>
        /// Setup de la barra.
        /// </summary>
        public BarSetup Bar;

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // All three shape setups are compared whatever PartType says, so a leftover plate or
            // pipe on an otherwise identical specimen makes the two unequal. Each shape compares
            // through its own Equals, and two nulls count as equal.
            return PartType == other.PartType &&
                   Equals(Plate, other.Plate) &&
                   Equals(Pipe, other.Pipe) &&
                   Equals(Bar, other.Bar);
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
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
