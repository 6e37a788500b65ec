using System.Collections.Generic;
using BusinessSetupHistory.V1_0R4.Setup.Conventional;
using BusinessSetupHistory.V1_0R4.Setup.Enums;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
{
    /// <summary>
    /// Setup de la sonda
    /// </summary>
    public class PhasedArrayProbeSetup : System.IEquatable<PhasedArrayProbeSetup>
    {
        /// <summary>
        /// If identify active elements
        /// </summary>
        public bool ActiveElementIdentified;

        /// <summary>
        /// Frecuencia de la sonda
        /// </summary>
        public double Frequency;

        /// <summary>
        /// Lista de conexiones convencionales
        /// </summary>
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        /// <summary>
        /// Cuccion de la sonda
        /// </summary>
        public BackingType BackingType;

        /// <summary>
        /// Lista de elementos
        /// </summary>
        public List<PhasedArrayElementSetup> Elements = new List<PhasedArrayElementSetup>();

        /// <summary>
        /// Fabricante de la setup
        /// </summary>
        public string Manufacturer;

        /// <summary>
        /// Layout de la sonda
        /// </summary>
        public PhasedArrayLayoutSetup Layout;

        /// <summary>
        /// Modelo de la sonda
        /// </summary>
        public string Model;

        /// <summary>
        /// SKU de la sonda
        /// </summary>
        public string SKU;

        /// <summary>
        /// numero de serie de la sonda
        /// </summary>
        public string SerialNumber;


        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Frequency uses the math helper's default tolerance. Elements and
            // ConventionalConnectorSetups go through the collections helper, not SequenceEqual.
            // Manufacturer, Model, SKU and SerialNumber compare ordinally and case-sensitively,
            // with two nulls counting as equal. Layout compares through its own Equals.
            return
                ActiveElementIdentified == other.ActiveElementIdentified &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Frequency, other.Frequency) &&
                BackingType == other.BackingType &&
                BaseUtil.Net.Collections.Comparison.IsContentEqual(Elements, other.Elements) &&
                Equals(Manufacturer, other.Manufacturer) &&
                Equals(Model, other.Model) &&
                Equals(Layout, other.Layout) &&
                Equals(SKU, other.SKU) &&
                Equals(SerialNumber, other.SerialNumber) && 
                BaseUtil.Net.Collections.Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(object other)
        {
            // Null or an unrelated type fails the cast and returns false before the field
            // comparison.
            var otherSetup = other as PhasedArrayProbeSetup;
            if (otherSetup == null)
            {
                return false;
            }
            return Equals(otherSetup);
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
